// Stand-in for the Unity engine (not rebuilt here): its objects, components and frame loop, as far as the
// game's scripts use them. A host (the example, the tests) builds the scene and calls Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class SerializeField : Attribute { }

	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		static bool Alive (Object o) => !ReferenceEquals (o, null) && !o.destroyed;
		public static bool operator == (Object a, Object b) => Alive (a) || Alive (b) ? ReferenceEquals (a, b) : true;
		public static bool operator != (Object a, Object b) => !(a == b);

		internal Object Copy () => (Object)MemberwiseClone ();
		internal GameObject Owner => this as GameObject ?? ((Component)this).gameObject;

		public static T Instantiate<T> (T original) where T : Object {
			var map = new Dictionary<Object, Object> ();
			GameObject clone = original.Owner.Clone (map, null);
			clone.name += "(Clone)";
			foreach (Component c in map.Values.OfType<Component> ())
				for (Type t = c.GetType (); t != typeof (Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue (c, Remap (f.GetValue (c), map));
			if (clone.activeInHierarchy) GameObject.Wake (clone);
			return (T)map [original];
		}

		// References into the original hierarchy point at their clones, as the engine's serializer does.
		static object Remap (object value, Dictionary<Object, Object> map) =>
			value is Object o && map.TryGetValue (o, out Object clone) ? clone : value;

		public static void Destroy (Object obj) => Engine.destroyQueue.Add (obj);
		public static void DontDestroyOnLoad (Object target) => target.Owner.kept = true;
		public static T FindObjectOfType<T> () where T : Object =>
			FindObjectsOfType<T> ().FirstOrDefault ();
		public static T[] FindObjectsOfType<T> () where T : Object =>
			GameObject.all.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<T> ().ToArray ();
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		internal bool kept;
		public int layer;
		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject (string name) {
			this.name = name;
			all.Add (this);
			AddComponent<Transform> ();
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T { gameObject = this };
			if (c is Transform t) {
				components.Remove (transform);
				transform = t;
			} else if (typeof (T).Namespace == "UnityEngine.UI" && !(transform is RectTransform))
				AddComponent<RectTransform> ();
			components.Add (c);
			// The serializer gives null array and List fields an empty value.
			foreach (FieldInfo f in typeof (T).GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if ((f.IsPublic || f.IsDefined (typeof (SerializeField))) && f.GetValue (c) == null
					&& (f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition () == typeof (List<>)))
					f.SetValue (c, f.FieldType.IsArray ? Array.CreateInstance (f.FieldType.GetElementType (), 0) : Activator.CreateInstance (f.FieldType));
			if (activeInHierarchy) Wake (this);
			return c;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		/// <summary>
		/// Sends no OnEnable or OnDisable, unlike Unity, which sends them as the object turns
		/// active or inactive.
		/// </summary>
		public void SetActive (bool value) {
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy) Wake (this);
		}

		public void SendMessage (string methodName, object value) {
			// A message no script of the object defines is skipped silently here, unlike Unity's
			// SendMessage, which by default logs an error when nothing receives it.
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour> ().ToList ()) Engine.Call (m, methodName, value);
		}

		internal static void Wake (GameObject g) {
			foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour> ().ToList ())
				if (!m.awoken) {
					m.awoken = true;
					Engine.Call (m, "Awake");
				}
			foreach (Transform child in g.transform.children.ToList ())
				if (child.gameObject.activeSelf) Wake (child.gameObject);
		}

		internal GameObject Clone (Dictionary<Object, Object> map, Transform parent) {
			var g = (GameObject)Copy ();
			g.components = new List<Component> ();
			g.kept = false;
			all.Add (g);
			map [this] = g;
			foreach (Component c in components) {
				var n = (Component)c.Copy ();
				n.gameObject = g;
				if (n is MonoBehaviour m) m.awoken = m.started = false;
				g.components.Add (n);
				map [c] = n;
			}
			g.transform = (Transform)map [transform];
			g.transform.children = new List<Transform> ();
			g.transform.parent = parent;
			foreach (Transform child in transform.children) child.gameObject.Clone (map, g.transform);
			return g;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Transform : Component {
		/// <summary>
		/// A plain world position that doesn't move with the parent, unlike Unity, where a child
		/// follows its parent.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}
		public int childCount => children.Count;
		public Transform GetChild (int index) => children [index];
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		public Coroutine StartCoroutine (IEnumerator routine) {
			var c = new Coroutine { routine = routine, owner = this };
			Engine.coroutines.Add (c);
			c.Step ();
			return c;
		}
		public void StopCoroutine (Coroutine routine) => routine.done = true;
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal float resumeAt;
		internal int frame;
		internal bool done;

		/// <summary>
		/// Only WaitForSeconds delays a resume here; any other yielded value, a nested coroutine
		/// too, resumes on the next frame, unlike Unity, which waits for a yielded coroutine to
		/// finish.
		/// </summary>
		internal void Step () {
			frame = Engine.frameCount;
			if (!routine.MoveNext ()) done = true;
			else if (routine.Current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	// The host's part of the engine: one call runs one frame.
	public static class Engine {
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		internal static List<Object> destroyQueue = new List<Object> ();
		internal static int frameCount;

		public static void Frame (float deltaTime) {
			frameCount++;
			Time.deltaTime = Time.unscaledDeltaTime = deltaTime;
			Time.time += deltaTime;
			// Advances by deltaTime here, unlike Unity, where it follows the real clock.
			Time.realtimeSinceStartup += deltaTime;
			Each ("Start", m => {
				bool first = !m.started;
				m.started = true;
				return first;
			});
			Each ("Update", m => m.started);
			foreach (Coroutine c in coroutines.ToList ()) {
				if (c.done || c.frame == frameCount) continue;
				if (!c.owner.gameObject.activeInHierarchy) c.done = true;
				else if (Time.time >= c.resumeAt) c.Step ();
			}
			coroutines.RemoveAll (c => c.done);
			Each ("LateUpdate", m => m.started);
			while (destroyQueue.Count > 0) {
				Object o = destroyQueue [0];
				destroyQueue.RemoveAt (0);
				Kill (o);
			}
		}

		static void Each (string message, Func<MonoBehaviour, bool> when) {
			foreach (MonoBehaviour m in GameObject.all.ToList ().SelectMany (g => g.components).OfType<MonoBehaviour> ().ToList ())
				if (m.awoken && m.gameObject.activeInHierarchy && when (m)) Call (m, message);
		}

		// Message methods are found by name, private ones too.
		internal static void Call (MonoBehaviour m, string message, object argument = null) {
			MethodInfo method = m.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke (m, BindingFlags.DoNotWrapExceptions, null, method.GetParameters ().Length == 0 ? null : new [] { argument }, null);
		}

		internal static void Kill (Object obj) {
			if (obj.destroyed) return;
			if (obj is GameObject g) {
				foreach (Transform child in g.transform.children.ToList ()) Kill (child.gameObject);
				foreach (Component c in g.components.ToList ()) Kill (c);
				g.transform.parent = null;
				GameObject.all.Remove (g);
			} else {
				var c = (Component)obj;
				c.gameObject.components.Remove (c);
				if (c is MonoBehaviour m && m.awoken) Call (m, "OnDestroy");
			}
			obj.destroyed = true;
		}
	}
}
