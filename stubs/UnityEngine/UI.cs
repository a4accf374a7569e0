// Stand-in for Unity (which can't run here): the UI components, and an event system that finds
// the graphics under a point.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color = new Color(1, 1, 1);
	}

	public class Text : Graphic {
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Graphic {
	}

	public class Button : Behaviour {
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent {
			List<Action> _listeners = new List<Action>();

			public void AddListener(Action call) {
				_listeners.Add(call);
			}

			public void Invoke() {
				_listeners.ToList().ForEach(call => call());
			}
		}
	}

	public class InputField : Behaviour {
		public string text = "";
	}

	public class GraphicRaycaster : Behaviour {
		/// <summary>
		/// Adds each active Text or Image below this object whose rectangle, placed from the
		/// screen's centre, holds the point.
		/// </summary>
		public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) {
			foreach (Transform t in transform.Descendants()) {
				var rect = t as RectTransform;
				if (rect == null || !t.gameObject.activeInHierarchy || t.GetComponent<Graphic>() == null) {
					continue;
				}
				Vector3 centre = rect.position + new Vector3(Screen.width / 2f, Screen.height / 2f);
				if (Mathf.Abs(eventData.position.x - centre.x) < rect.sizeDelta.x / 2 && Mathf.Abs(eventData.position.y - centre.y) < rect.sizeDelta.y / 2) {
					resultAppendList.Add(new RaycastResult { gameObject = t.gameObject });
				}
			}
		}
	}
}

namespace UnityEngine.EventSystems {
	public class EventSystem : Behaviour {
	}

	public class PointerEventData {
		public Vector2 position;

		public PointerEventData(EventSystem eventSystem) {
		}
	}

	public struct RaycastResult {
		public GameObject gameObject;
	}
}
