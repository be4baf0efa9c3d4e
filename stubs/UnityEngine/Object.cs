// A stand-in for Unity's engine: objects, components, the scene and messages. Not Unity itself;
// it holds only what the game calls, behaving as ../shared/standin.md says.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	// The scene's state, which Engine steps.
	static class Scene
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> pending = new List<Component>();
		internal static bool inFrame;
		internal static int frame;
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<float, Object>> timedDestroys = new List<KeyValuePair<float, Object>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static IEnumerable<GameObject> live {
			get { return objects.ToArray().Where(go => go); }
		}

		internal static IEnumerable<T> Live<T>() {
			return live.SelectMany(go => go.components.ToArray()).Where(c => c).OfType<T>();
		}

		// The method is found on the component's own class first, then its bases.
		static MethodInfo Find(Type type, string name) {
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = type; m == null && t != null; t = t.BaseType) {
					m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				}
				methods[key] = m;
			}
			return m;
		}

		// Calls the named method on one component, with the value if it takes one; false when it
		// has none. A returned IEnumerator runs as a coroutine.
		internal static bool Call(Component c, string name, object value = null) {
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) {
				return false;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			IEnumerator routine = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null) as IEnumerator;
			if (routine != null && c is MonoBehaviour) {
				((MonoBehaviour)c).StartCoroutine(routine);
			}
			return true;
		}

		internal static void Awaken(Component c) {
			c.awake = true;
			Call(c, "Awake");
			Behaviour b = c as Behaviour;
			if (b && b.enabled) {
				Call(c, "OnEnable");
			}
		}

		// Runs the routine to its next yield; a WaitForSeconds sets when it resumes.
		internal static void Resume(Coroutine c) {
			coroutines.Remove(c);
			if (!c.owner || !c.routine.MoveNext()) {
				return;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeAt = wait == null ? Time.time : Time.time + wait.seconds;
			c.frame = frame;
			coroutines.Add(c);
		}

		internal static void SendMessage(IEnumerable<GameObject> targets, string name, object value, SendMessageOptions options) {
			bool received = false;
			foreach (GameObject go in targets.ToArray()) {
				foreach (Component c in go.components.ToArray()) {
					if (c) {
						received |= Call(c, name, value);
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}
	}

	class Invocation
	{
		internal MonoBehaviour owner;
		internal string method;
		internal float due, repeat;
	}

	class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal int frame;
	}

	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		internal virtual bool alive { get { return !destroyed; } }

		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null) && o.alive;
		}

		public static bool operator ==(Object a, Object b) {
			if (!a || !b) {
				return !a && !b;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original) {
			// The original must be a GameObject, and a component throws InvalidCastException here,
			// while Unity's Instantiate copies the component's whole object and returns the
			// matching component of the copy.
			GameObject source = (GameObject)original;
			GameObject copy = source.Copy(null);
			foreach (Component c in copy.Hierarchy().SelectMany(go => go.components.ToArray())) {
				Scene.Awaken(c);
			}
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj) {
			GameObject go = obj as GameObject;
			if (go) {
				foreach (GameObject part in go.Hierarchy()) {
					// Marks the object dead at once, so bool tests fail and == null holds
					// immediately, unlike Unity, which delays destruction until after the current
					// Update loop.
					part.destroyed = true;
				}
			} else if (obj) {
				obj.destroyed = true;
			}
		}

		public static void Destroy(Object obj, float delay) {
			Scene.timedDestroys.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
		}

		public static void DontDestroyOnLoad(Object obj) {
			Component c = obj as Component;
			(c ? c.gameObject : (GameObject)obj).kept = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return Scene.Live<T>().ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object {
			return Scene.Live<T>().FirstOrDefault();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool prefab, kept;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, false) { }

		GameObject(string name, bool prefab) {
			this.name = name;
			this.prefab = prefab;
			transform = (Transform)AddComponent(typeof(Transform));
			if (!prefab) {
				Scene.objects.Add(this);
			}
		}

		// The host's stand-in for a prefab asset: kept out of the scene and never stepped.
		public static GameObject Prefab(string name) {
			return new GameObject(name, true);
		}

		internal IEnumerable<GameObject> Hierarchy() {
			return new[] { this }.Concat(transform.children.ToArray().SelectMany(t => t.gameObject.Hierarchy()));
		}

		// A scene copy of this object, its children and its components, public fields copied one for one.
		internal GameObject Copy(Transform parent) {
			GameObject copy = new GameObject(parent ? name : name + "(Clone)");
			copy.tag = tag;
			copy.layer = layer;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components.Where(c => !(c is Transform))) {
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				// Only public fields are copied, and by reference: a field holding a class
				// instance or list is shared with the original, and references to objects inside
				// the copied hierarchy still point at the originals, unlike Unity, which also
				// copies [SerializeField] private fields, duplicates serialized data and remaps
				// such references to the copies.
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					f.SetValue(n, f.GetValue(c));
				}
				Behaviour b = c as Behaviour;
				if (b) {
					((Behaviour)n).isEnabled = b.enabled;
				}
				n.gameObject = copy;
				copy.components.Add(n);
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Copy(copy.transform);
			}
			return copy;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (!GetComponent(r.type)) {
					AddComponent(r.type);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (prefab || c is Transform) {
				return c;
			}
			if (Scene.inFrame) {
				Scene.Awaken(c);
			} else {
				// Components added outside Engine.Step wait here and get Awake and OnEnable only
				// at the next Step, unlike Unity, which calls them inside AddComponent.
				Scene.pending.Add(c);
			}
			return c;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			return components.FirstOrDefault(c => c && type.IsInstanceOfType(c));
		}

		public T GetComponent<T>() where T : Component {
			return (T)GetComponent(typeof(T));
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			Scene.SendMessage(new[] { this }, methodName, value, options);
		}

		public static GameObject Find(string name) {
			return Scene.live.FirstOrDefault(go => go.name == name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awake;

		internal override bool alive { get { return !destroyed && gameObject; } }

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag {
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			gameObject.SendMessage(methodName, value, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			gameObject.SendMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) {
			Scene.SendMessage(gameObject.Hierarchy(), methodName, null, options);
		}
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		internal bool started;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (value == isEnabled) {
					return;
				}
				isEnabled = value;
				if (awake && this) {
					Scene.Call(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) {
			Scene.invokes.Add(new Invocation { owner = this, method = methodName, due = Time.time + time, repeat = -1 });
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Scene.invokes.Add(new Invocation { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke() {
			Scene.invokes.RemoveAll(i => i.owner == this);
		}

		// Runs to the first yield at once; Engine.Step resumes it.
		public void StartCoroutine(IEnumerator routine) {
			// This returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine that
			// StopCoroutine can take.
			Scene.Resume(new Coroutine { owner = this, routine = routine });
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Setting it keeps the world pose.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value) {
					value.children.Add(this);
				}
				position = p;
				rotation = r;
			}
		}

		// The parent's scale is left out of the child's position.
		public Vector3 position {
			// Unity multiplies localPosition by the parent's scale, but here a child at local (1,
			// 0, 0) under a parent scaled 3 sits one unit from it, not three.
			get { return parentTransform ? parentTransform.position + parentTransform.rotation * localPosition : localPosition; }
			set { localPosition = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position) : value; }
		}

		public Quaternion rotation {
			get { return parentTransform ? parentTransform.rotation * localRotation : localRotation; }
			set { localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

		public void Rotate(Vector3 eulerAngles) {
			localRotation = localRotation * Quaternion.Euler(eulerAngles);
		}
	}
}
