// Plain stand-in for the Unity engine (no Unity here): GameObject, a named holder of components in the running scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Engine engine;
		internal bool activeSelf = true;
		internal bool isPrefab;
		internal bool dontDestroyOnLoad;
		string tagName = "Untagged";

		public int layer;

		public GameObject () : this("New Game Object") { }

		public GameObject (string name)
		{
			this.name = name;
			engine = Engine.Current;
			Attach(new Transform());
			if (engine != null) engine.objects.Add(this);
		}

		internal void Attach (Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get { return tagName; } set { tagName = value; } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		// Unity 4's legacy flag: set activates or deactivates the object; get tells whether it is active in the scene.
		public bool active {
			get { return activeInHierarchy; }
			set {
				bool was = activeInHierarchy;
				activeSelf = value;
				if (!was && activeInHierarchy && engine != null && !engine.loading) engine.AwakeHierarchy(this);
			}
		}

		internal bool activeInHierarchy {
			get {
				if (!activeSelf || destroyed) return false;
				Transform p = transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public bool CompareTag (string tag)
		{
			return tagName == tag;
		}

		public T GetComponent<T> () where T : Component
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed) return (T)c;
			return null;
		}

		public T GetComponentInChildren<T> () where T : Component
		{
			if (!activeInHierarchy) return null;
			T mine = GetComponent<T>();
			if (mine != null) return mine;
			foreach (Transform child in transform.children) {
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T> () where T : Component
		{
			List<T> found = new List<T>();
			CollectInChildren(found);
			return found.ToArray();
		}

		void CollectInChildren<T> (List<T> found) where T : Component
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components)
				if (c is T && !c.destroyed) found.Add((T)c);
			foreach (Transform child in transform.children)
				child.gameObject.CollectInChildren(found);
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent (Type type)
		{
			// Only the first type each RequireComponent names is added; Unity also adds the second
			// and third types the attribute can name.
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(c => req.m_Type0.IsInstanceOfType(c))) AddComponent(req.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			Serializer.FillDefaults(c);
			Attach(c);
			if (engine != null && !engine.loading && !isPrefab && activeInHierarchy && c is MonoBehaviour)
				engine.Awake((MonoBehaviour)c);
			return c;
		}

		public void SendMessage (string methodName)
		{
			bool received = false;
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
				received |= Messages.Call(mb, methodName, null, false);
			// Unity logs a missing receiver as an error, while this stub writes it with Debug.Log.
			if (!received) Debug.Log("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		public void BroadcastMessage (string methodName)
		{
			bool received = false;
			foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>())
				received |= Messages.Call(mb, methodName, null, false);
			if (!received) Debug.Log("BroadcastMessage " + methodName + " has no receiver! (" + name + ")");
		}

		public static GameObject Find (string name)
		{
			// Names are compared whole, so "Parent/Child" finds nothing here, while Unity's Find
			// follows such paths.
			foreach (GameObject go in Engine.Current.objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			// A tag that is not defined gives an empty array here and null in FindWithTag, where
			// Unity throws a UnityException.
			return Engine.Current.objects.Where(go => go.tagName == tag && go.activeInHierarchy).ToArray();
		}

		public static GameObject FindWithTag (string tag)
		{
			return Engine.Current.objects.FirstOrDefault(go => go.tagName == tag && go.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			return FindWithTag(tag);
		}
	}
}
