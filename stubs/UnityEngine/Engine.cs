// Plain stand-in for the Unity engine (no Unity here): one running game (its scene objects, time, input, GUI and
// network peer) and the frame loop that drives the scripts in Unity's message order. The static API (GameObject.Find,
// Time, Input, Network, ...) reads Engine.Current, so a host can run two players in one process, stepping each in turn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed partial class Engine
	{
		public static Engine Current;

		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();

		public readonly List<GameObject> objects = new List<GameObject>();
		public readonly List<string> log = new List<string>();
		public float frameLength = 1f / 60f;
		public const float fixedDeltaTime = 0.02f;
		public int screenWidth = 1920, screenHeight = 1080;
		public bool quit;

		internal float time, deltaTime, timeScale = 1f, fixedAccumulator;
		internal bool inFixedStep;
		internal string loadedLevelName = "";
		internal int loadedLevel = -1;
		internal string pendingLevel;
		internal bool loading;
		internal readonly List<Invocation> invokes = new List<Invocation>();
		readonly List<KeyValuePair<MonoBehaviour, Coroutine>> coroutines = new List<KeyValuePair<MonoBehaviour, Coroutine>>();
		readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();

		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float at, repeat;
		}

		public Engine ()
		{
			Current = this;
		}

		public string LevelName { get { return loadedLevelName; } }

		// A host registers the builder that makes a scene's objects; Application.LoadLevel(name or index) calls it.
		public static void RegisterScene (string name, Action build)
		{
			scenes.RemoveAll(s => s.Key == name);
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		internal static string SceneName (int index)
		{
			return index >= 0 && index < scenes.Count ? scenes[index].Key : null;
		}

		// A prefab is an asset: it stays out of the scene, is not found by Find and never updated; Instantiate copies it.
		public static GameObject MakePrefab (GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>()) {
				t.gameObject.isPrefab = true;
				if (t.gameObject.engine != null) t.gameObject.engine.objects.Remove(t.gameObject);
			}
			return go;
		}

		public void Log (string line)
		{
			log.Add(line);
		}

		// Loads a scene at once: clears every object not kept by DontDestroyOnLoad, builds the scene, wakes its objects.
		public void LoadLevel (string name)
		{
			Engine previous = Current;
			Current = this;
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0) {
				Log("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				Current = previous;
				return;
			}
			foreach (GameObject go in objects.ToList())
				if (!go.transform.root.gameObject.dontDestroyOnLoad && go.transform.parent == null) DestroyNow(go);
			invokes.RemoveAll(i => i.target.destroyed);
			coroutines.RemoveAll(c => c.Key.destroyed);
			loadedLevelName = name;
			loadedLevel = index;
			LevelCleared();
			loading = true;
			try {
				scenes[index].Value();
			} finally {
				loading = false;
			}
			foreach (GameObject go in objects.ToList())
				if (go.transform.parent == null && go.activeInHierarchy) AwakeHierarchy(go);
			LevelLoaded();
			Current = previous;
		}

		partial void LevelCleared ();
		partial void LevelLoaded ();
		partial void PhysicsStep ();
		partial void NetworkUpdate ();
		partial void GuiBegin ();
		partial void GuiEnd ();
		partial void InputEndFrame ();

		internal void AwakeHierarchy (GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				Awake(mb);
			foreach (Transform child in go.transform.children.ToList())
				AwakeHierarchy(child.gameObject);
		}

		internal void Awake (MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			Messages.Call(mb, "Awake", null, false);
		}

		public IEnumerable<Component> ActiveComponents (Type type)
		{
			foreach (GameObject go in objects.ToList())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToList())
						if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
		}

		List<MonoBehaviour> Running (bool startedOnly = false)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToList())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && !c.destroyed && ((MonoBehaviour)c).awoken && (((MonoBehaviour)c).started || !startedOnly))
							list.Add((MonoBehaviour)c);
			return list;
		}

		void Broadcast (List<MonoBehaviour> list, string message)
		{
			foreach (MonoBehaviour mb in list)
				if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
					Messages.Call(mb, message, null, false);
		}

		// One frame: Start, FixedUpdate with physics, Update, coroutines and Invoke, LateUpdate, network, OnGUI,
		// then deferred Destroy and a pending LoadLevel. Tells whether it loaded a scene.
		public bool Frame ()
		{
			Current = this;
			deltaTime = frameLength * timeScale;
			time += deltaTime;

			// Start runs before a behaviour's first update, also for those made by another's Start.
			for (bool more = true; more; ) {
				more = false;
				foreach (MonoBehaviour mb in Running())
					if (!mb.started && !mb.destroyed && mb.enabled) {
						mb.started = more = true;
						Messages.Call(mb, "Start", null, false);
					}
			}

			fixedAccumulator += deltaTime;
			// Unity caps the fixed steps in one frame through its maximum allowed timestep; this
			// stub runs every step the accumulator owes, however long the frame was.
			while (fixedAccumulator >= fixedDeltaTime - 1e-6f) {
				fixedAccumulator -= fixedDeltaTime;
				inFixedStep = true;
				Broadcast(Running(true), "FixedUpdate");
				PhysicsStep();
				inFixedStep = false;
			}

			Broadcast(Running(true), "Update");
			RunScheduled();
			Broadcast(Running(true), "LateUpdate");
			NetworkUpdate();
			GuiBegin();
			Broadcast(Running(true), "OnGUI");
			GuiEnd();
			InputEndFrame();

			foreach (KeyValuePair<Object, float> d in destroyQueue.ToList())
				if (d.Value <= time) {
					destroyQueue.Remove(d);
					DestroyNow(d.Key);
				}
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
				return true;
			}
			return false;
		}

		void RunScheduled ()
		{
			foreach (KeyValuePair<MonoBehaviour, Coroutine> co in coroutines.ToList())
				if (co.Value.resumeAt <= time) {
					coroutines.Remove(co);
					if (!co.Key.destroyed) RunCoroutine(co.Key, co.Value);
				}
			foreach (Invocation inv in invokes.ToList()) {
				if (inv.target.destroyed) { invokes.Remove(inv); continue; }
				if (inv.at > time) continue;
				if (inv.repeat >= 0) inv.at += Mathf.Max(inv.repeat, 0.0001f);
				else invokes.Remove(inv);
				if (!Messages.Call(inv.target, inv.method, null, false))
					Log("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
			}
		}

		internal void RunCoroutine (MonoBehaviour owner, Coroutine co)
		{
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				Log(Messages.Describe(e));
				return;
			}
			if (!more) return;
			// Anything yielded but a WaitForSeconds, including a nested IEnumerator, a Coroutine
			// or a WaitForFixedUpdate, resumes on the next frame; Unity would wait for the nested
			// routine to finish or for the fixed step.
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.resumeAt = time + (wait != null ? wait.seconds : 0.000001f);
			coroutines.Add(new KeyValuePair<MonoBehaviour, Coroutine>(owner, co));
		}

		internal void ScheduleDestroy (Object obj, float delay)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, time + delay));
		}

		internal void DestroyNow (Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = obj as Component;
				// Unity refuses to destroy a Transform and logs an error; this stub destroys the
				// Transform's whole GameObject instead.
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				// Unity sends OnDisable and OnDestroy to a MonoBehaviour destroyed this way; here
				// the component is only flagged and detached from its object, with no message.
				if (c != null) {
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				} else obj.destroyed = true;
				return;
			}
			foreach (Transform child in go.transform.children.ToList())
				DestroyNow(child.gameObject);
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
			objects.Remove(go);
			ObjectDestroyed(go);
		}

		partial void ObjectDestroyed (GameObject go);

		// Instantiate: copies a whole hierarchy with its components' serialized fields; references that point inside
		// the original are remapped to the copy. The copy joins the scene and is woken up.
		internal GameObject Clone (GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyStructure(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map.ToList())
				if (pair.Key is Component) Serializer.CopyFields((Component)pair.Key, (Component)pair.Value, map);
			copy.transform.localPos = position;
			copy.transform.localRot = Transform.Normalized(rotation);
			if (!loading && copy.activeInHierarchy) AwakeHierarchy(copy);
			return copy;
		}

		GameObject CopyStructure (GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelf = source.activeSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.SetParentLocal(parent);
			go.transform.localPos = source.transform.localPos;
			go.transform.localRot = source.transform.localRot;
			go.transform.localScl = source.transform.localScl;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed) {
					Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
					go.Attach(nc);
					map[c] = nc;
				}
			foreach (Transform child in source.transform.children)
				if (!child.destroyed) CopyStructure(child.gameObject, go.transform, map);
			return go;
		}
	}
}
