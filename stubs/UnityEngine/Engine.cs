// Stand-in for Unity (which can't run here): the player loop that runs frames, loads scenes and
// resumes coroutines, with Time and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// The player loop. Its public members are the host's part, not Unity's API: the example and
	/// the tests register scenes, put a finger down and run frames through them.
	/// </summary>
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static string sceneToLoad;
		static Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static List<Coroutine> _coroutines = new List<Coroutine>();
		static bool _building;
		internal static int frame;

		/// <summary>
		/// The one finger on the screen, in screen points, or null while none touches it.
		/// </summary>
		public static Vector2? finger;

		public static void RegisterScene(string name, Action build) {
			_scenes[name] = build;
		}

		/// <summary>
		/// One frame of 1/60 s: gravity, Start for new behaviours, the input events (clicks, as
		/// the event system sends them), Update, then the coroutines; a scene asked for is loaded
		/// at its end.
		/// </summary>
		public static void RunFrame(Action inputEvents = null) {
			frame++;
			Time.time += Time.deltaTime;
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) {
				body.Fall();
			}
			foreach (MonoBehaviour behaviour in Behaviours()) {
				if (!behaviour._started && IsRunning(behaviour)) {
					behaviour._started = true;
					Call(behaviour, "Start");
				}
			}
			inputEvents?.Invoke();
			foreach (MonoBehaviour behaviour in Behaviours()) {
				if (behaviour._started && IsRunning(behaviour)) {
					Call(behaviour, "Update");
				}
			}
			foreach (Coroutine coroutine in _coroutines.ToList()) {
				if (_coroutines.Contains(coroutine) && coroutine.frame < frame && Time.time >= coroutine.resumeAt) {
					coroutine.Step();
				}
			}
			if (sceneToLoad != null) {
				LoadScene();
			}
		}

		static void LoadScene() {
			string name = sceneToLoad;
			sceneToLoad = null;
			objects.ForEach(o => o._destroyed = true);
			objects.Clear();
			_coroutines.Clear();
			_building = true;
			_scenes[name]();
			_building = false;
			objects.Where(o => o.transform.parent == null).ToList().ForEach(Wake);
		}

		/// <summary>
		/// Awake, once, for each behaviour of the object and its children that is active in the
		/// hierarchy; while a scene is built, only once it is done.
		/// </summary>
		internal static void Wake(GameObject gameObject) {
			if (_building) {
				return;
			}
			foreach (Transform t in gameObject.transform.Descendants().ToList()) {
				foreach (MonoBehaviour behaviour in t.gameObject._components.OfType<MonoBehaviour>().ToList()) {
					if (!behaviour._awoken && t.gameObject.activeInHierarchy) {
						behaviour._awoken = true;
						Call(behaviour, "Awake");
					}
				}
			}
		}

		static List<MonoBehaviour> Behaviours() {
			return objects.ToList().SelectMany(o => o._components).OfType<MonoBehaviour>().ToList();
		}

		static bool IsRunning(MonoBehaviour behaviour) {
			return behaviour._awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		static void Call(MonoBehaviour behaviour, string method) {
			behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
				?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			var coroutine = new Coroutine { owner = owner, routine = routine };
			_coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		internal static void EndCoroutine(Coroutine coroutine) {
			_coroutines.Remove(coroutine);
		}

		internal static void StopCoroutinesOfInactive() {
			_coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal float resumeAt;

		internal void Step() {
			if (!routine.MoveNext()) {
				Engine.EndCoroutine(this);
				return;
			}
			frame = Engine.frame;
			resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Time {
		public static float deltaTime => 1 / 60f;
		public static float time { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		/// <summary>
		/// At the end of the frame every object goes and the scene registered under name is
		/// built again.
		/// </summary>
		public static void LoadScene(string name) {
			Engine.sceneToLoad = name;
		}
	}
}
