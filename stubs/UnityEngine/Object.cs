// Stand-in for the Unity engine (not served by any registry): the object model the game's scripts
// use. GameObjects hold components and children; Awake runs on first activation (after a scene or
// prefab is fully built), SendMessage reaches private methods, destroyed objects compare equal to null.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		static bool Alive(Object o) => !(o is null) && !o.destroyed;

		public static bool operator ==(Object a, Object b)
		{
			if (b is null) return !Alive(a);
			if (a is null) return !Alive(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>Prefabs come from Resources.Load: a new instance is built by the prefab's builder.</summary>
		public static Object Instantiate(Object original)
		{
			if (original is GameObject go && go.builder != null)
				return Engine.Load(go.builder);
			// Unity clones any Object passed to Instantiate; this stub throws unless it is a
			// GameObject with a registered prefab builder.
			throw new NotSupportedException("only registered prefabs can be instantiated");
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Func<GameObject> builder;
		bool active = true;

		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.Attach(this);
			components.Add(transform);
			Engine.objects.Add(this);
		}

		internal GameObject(string name, Func<GameObject> builder)
		{
			this.name = name;
			this.builder = builder;
			transform = new Transform();
			transform.Attach(this);
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was && !activeInHierarchy)
				foreach (var mb in GetComponentsInChildren<MonoBehaviour>(true)) mb.StopAllCoroutines();
			if (!was && activeInHierarchy) Engine.AwakePending();
		}

		public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.Attach(this);
			components.Add(c);
			if (c is MonoBehaviour mb)
			{
				Engine.behaviours.Add(mb);
				Engine.AwakePending();
			}
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			list.AddRange(components.OfType<T>());
			foreach (var child in transform.children.ToArray()) child.gameObject.Collect(list, includeInactive);
		}

		/// <summary>Calls the named method, public or not, on every MonoBehaviour of this object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
			{
				var m = Engine.FindMethod(mb.GetType(), methodName);
				if (m == null) continue;
				received = true;
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			// Unity by default reports an error when no component has the method; this stub only
			// writes a Debug.Log line.
			if (!received) Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		internal void DestroyTree()
		{
			foreach (var child in transform.children.ToArray()) child.gameObject.DestroyTree();
			foreach (var c in components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour mb) { if (mb.awoken) Engine.Call(mb, "OnDestroy"); mb.StopAllCoroutines(); Engine.behaviours.Remove(mb); }
			}
			transform.parent = null;
			destroyed = true;
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; private set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		internal void Attach(GameObject go) => gameObject = go;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Only a flag here: in Unity, changing it runs OnEnable or OnDisable, which this stub
		/// never does.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	/// <summary>Local values only: no world-space maths is needed by the game.</summary>
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localEulerAngles { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				if (parentTransform == value) return;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
	}
}
