// Stand-in for the Unity engine, not the engine itself: objects, components and their messages, invokes
// and coroutines, and Engine, the stand-in's own frame loop in place of the engine's player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Only null gives false here; in Unity a destroyed object does too.
		/// </summary>
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null);

		/// <summary>A copy of original, its components' public fields and its children, placed there.</summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = original.Copy();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.SetActive(original.activeSelf);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
			GameObject.Deliver(new[] { gameObject }, methodName, value, options);
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) =>
			GameObject.Deliver(transform.Upwards().Select(t => t.gameObject), methodName, value, options);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => gameObject.BroadcastMessage(methodName, null, options);

		/// <summary>A new component of this type with this one's public fields, as the engine copies saved fields.</summary>
		internal Component Clone()
		{
			Component copy = (Component)Activator.CreateInstance(GetType(), true);
			// Only public fields are copied, and object references keep pointing at what the
			// original's did; Unity also copies private [SerializeField] fields and points
			// references within the copied hierarchy at the copy.
			foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !f.IsDefined(typeof(NonSerializedAttribute))))
				field.SetValue(copy, field.GetValue(this));
			return copy;
		}
	}

	public class MonoBehaviour : Component
	{
		class Routine { public IEnumerator body; public float resumeAt; public int frame; public bool invoke; }

		readonly List<Routine> routines = new List<Routine>();
		bool awake, live, started;

		public void StartCoroutine(IEnumerator routine) => Start(new Routine { body = routine });

		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Start(new Routine { body = Repeating(methodName, time, repeatRate), invoke = true });

		public void CancelInvoke() => routines.RemoveAll(r => r.invoke);

		IEnumerator Repeating(string methodName, float time, float repeatRate)
		{
			yield return new WaitForSeconds(time);
			while (true)
			{
				Call(methodName);
				yield return new WaitForSeconds(repeatRate);
			}
		}

		void Start(Routine routine)
		{
			routines.Add(routine);
			Step(routine);
		}

		void Step(Routine routine)
		{
			routine.frame = Engine.frameCount;
			if (!routine.body.MoveNext()) routines.Remove(routine);
			else routine.resumeAt = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
		}

		/// <summary>Calls the method of that name, of any access, with no argument or with value; false when there is none.</summary>
		internal bool Call(string methodName, object value = null)
		{
			for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
				if (method == null) continue;
				object[] arguments = method.GetParameters().Length == 0 ? null : new[] { value };
				if (method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null) is IEnumerator routine)
					StartCoroutine(routine);
				return true;
			}
			return false;
		}

		/// <summary>Awake once and OnEnable when the object becomes active; OnDisable, ending coroutines, when it stops.</summary>
		internal void SetLive(bool value)
		{
			if (value == live) return;
			live = value;
			if (!live)
			{
				routines.RemoveAll(r => !r.invoke);
				Call("OnDisable");
				return;
			}
			if (!awake)
			{
				awake = true;
				Call("Awake");
			}
			Call("OnEnable");
		}

		internal void BeginFrame()
		{
			if (live && !started)
			{
				started = true;
				Call("Start");
			}
		}

		internal void RunFrame()
		{
			if (!live || !started) return;
			Call("Update");
			foreach (Routine routine in routines.ToList())
				if (live && routines.Contains(routine) && routine.frame != Engine.frameCount && Time.time >= routine.resumeAt)
					Step(routine);
		}
	}

	public sealed class GameObject : Object
	{
		readonly List<Component> components = new List<Component>();
		/// <summary>
		/// Any tag is accepted, and FindGameObjectsWithTag returns an empty array for an unknown
		/// one; Unity throws for a tag not defined in its tag manager.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			Attach(new Transform());
			Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			activeSelf = value;
			Refresh();
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		internal List<T> GetComponents<T>() => components.OfType<T>().ToList();

		/// <summary>Adds the component, after the ones its RequireComponent attributes name.</summary>
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(required.type.IsInstanceOfType)) AddComponent(required.type);
			return Attach((Component)Activator.CreateInstance(type, true));
		}

		Component Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			(component as MonoBehaviour)?.SetLive(activeInHierarchy);
			return component;
		}

		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => Deliver(Tree(), methodName, value, options);

		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();

		/// <summary>This object and all below it.</summary>
		internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(child => child.gameObject.Tree()));

		internal void Refresh()
		{
			foreach (GameObject o in Tree().ToList())
				foreach (MonoBehaviour behaviour in o.GetComponents<MonoBehaviour>())
					behaviour.SetLive(o.activeInHierarchy);
		}

		internal static void Deliver(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject target in targets.Where(o => o.activeInHierarchy).ToList())
				foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
					received |= behaviour.Call(methodName, value);
			// Unity logs an error for a message with no receiver; this stub throws.
			if (!received && options == SendMessageOptions.RequireReceiver)
				throw new MissingMethodException("SendMessage " + methodName + " has no receiver");
		}

		/// <summary>Inactive, with its components not yet awake: the caller activates it.</summary>
		internal GameObject Copy()
		{
			// The copy keeps the original's name; Unity's Instantiate adds "(Clone)" to it.
			GameObject copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = false };
			foreach (Component component in components.Skip(1)) copy.Attach(component.Clone());
			foreach (Transform child in transform.children)
			{
				GameObject childCopy = child.gameObject.Copy();
				childCopy.transform.parent = copy.transform;
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localRotation = child.localRotation;
				childCopy.activeSelf = child.gameObject.activeSelf;
			}
			return copy;
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		/// <summary>Setting it keeps the world position and rotation.</summary>
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
				gameObject.Refresh();
			}
		}

		public Transform root => parentTransform == null ? this : parentTransform.root;

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
			set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

		internal IEnumerable<Transform> Upwards()
		{
			for (Transform t = this; t != null; t = t.parentTransform) yield return t;
		}
	}

	/// <summary>The stand-in's own part, in place of the engine's player: it runs frames and empties the scene.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static int frameCount;

		/// <summary>Time advances by deltaTime; then new components' Start, every Update, due invokes and coroutines.</summary>
		public static void Frame(float deltaTime = 0.02f)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<MonoBehaviour> behaviours = objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour behaviour in behaviours) behaviour.BeginFrame();
			foreach (MonoBehaviour behaviour in behaviours) behaviour.RunFrame();
		}

		public static void Run(float seconds)
		{
			for (float end = Time.time + seconds; Time.time < end - 1e-4f;) Frame();
		}

		/// <summary>Empties the scene and sets the clock back to zero.</summary>
		public static void Clear()
		{
			objects.Clear();
			Time.time = 0;
			frameCount = 0;
		}
	}
}
