// Stand-in for Unity (which can't run here): game objects, components and transforms, with only
// the members that the game's scripts, its example and its tests call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		/// <summary>
		/// Clones a game object, or the object holding a component, with its components (field
		/// copies) and children under parent; the clone of a component is returned.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent) where T : Object {
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			GameObject clone = source.Clone(parent);
			Engine.Wake(clone);
			if (original is GameObject) {
				return (T)(Object)clone;
			}
			return (T)(Object)clone._components[source._components.IndexOf((Component)(Object)original)];
		}

		public static void Destroy(GameObject obj) {
			obj._destroyed = true;
			obj.transform.SetParent(null);
			Engine.objects.RemoveAll(o => o.transform.IsBelow(obj.transform));
			Engine.StopCoroutinesOfInactive();
		}

		/// <summary>
		/// The active ones: components of type T on objects active in the hierarchy.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object {
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o._components).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object {
		public string name;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		internal List<Component> _components = new List<Component>();
		internal bool _destroyed;
		bool _activeSelf = true;

		public GameObject(string name = "New Game Object") {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => _activeSelf;
		public bool activeInHierarchy => !_destroyed && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			_activeSelf = value;
			if (value) {
				Engine.Wake(this);
			} else {
				Engine.StopCoroutinesOfInactive();
			}
		}

		public T GetComponent<T>() {
			return _components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// A RectTransform takes the place of the Transform; add it before the object is parented.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			if (component is Transform t) {
				_components.Remove(transform);
				_components.Insert(0, t);
				transform = t;
			} else {
				_components.Add(component);
			}
			Engine.Wake(this);
			return component;
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}

		internal GameObject Clone(Transform parent) {
			var clone = (GameObject)MemberwiseClone();
			clone.name = name + "(Clone)";
			clone._components = _components.Select(c => c.CloneFor(clone)).ToList();
			clone.transform = (Transform)clone._components[0];
			clone.transform._children = new List<Transform>();
			clone.transform._parent = null;
			clone.transform.SetParent(parent, false);
			Engine.objects.Add(clone);
			foreach (Transform child in transform._children) {
				child.gameObject.Clone(clone.transform);
			}
			return clone;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		internal virtual Component CloneFor(GameObject clone) {
			var copy = (Component)MemberwiseClone();
			copy.gameObject = clone;
			return copy;
		}
	}

	public class Behaviour : Component {
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool _awoken;
		internal bool _started;

		public Coroutine StartCoroutine(System.Collections.IEnumerator routine) {
			return Engine.StartCoroutine(this, routine);
		}

		internal override Component CloneFor(GameObject clone) {
			var copy = (MonoBehaviour)base.CloneFor(clone);
			copy._awoken = false;
			copy._started = false;
			return copy;
		}
	}

	/// <summary>
	/// position is the parent's position plus localPosition: rotation and scale don't carry to
	/// children, and rotation is the object's own.
	/// </summary>
	public class Transform : Component {
		internal Transform _parent;
		internal List<Transform> _children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.Euler(0, 0, 0);
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent => _parent;

		public Quaternion localRotation {
			get => rotation;
			set => rotation = value;
		}

		public Vector3 position {
			get => _parent == null ? localPosition : _parent.position + localPosition;
			set => localPosition = _parent == null ? value : value - _parent.position;
		}

		public void SetParent(Transform parent, bool worldPositionStays = true) {
			Vector3 world = position;
			_parent?._children.Remove(this);
			_parent = parent;
			parent?._children.Add(this);
			if (worldPositionStays) {
				position = world;
			}
		}

		internal bool IsBelow(Transform other) {
			return this == other || (_parent != null && _parent.IsBelow(other));
		}

		internal IEnumerable<Transform> Descendants() {
			return _children.SelectMany(c => c.Descendants()).Prepend(this);
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
	}
}
