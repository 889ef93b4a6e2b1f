// The start program's small helpers for building scenes in code, as the engine would load them: blank placeholder
// objects (no art) with the components and inspector values the scripts need.
using UnityEngine;

static class Build
{
	// A placeholder object, active, under parent (or at the root) at a local position.
	public static GameObject Obj (string name, Transform parent, Vector3 localPosition, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		if (tag != null) go.tag = tag;
		return go;
	}

	public static BoxCollider Box (GameObject go, Vector3 size, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	// A HUD picture: an object with a GUITexture, found by name.
	public static GUITexture Hud (string name)
	{
		return new GameObject(name).AddComponent<GUITexture>();
	}

	public static Texture Tex (string name)
	{
		return new Texture2D(2, 2) { name = name };
	}

	public static AudioClip Clip (string name)
	{
		return new AudioClip { name = name };
	}

	// A clip for every AudioClip field of a script, named after the field (on_select_kathy, on_start_don, on_win_granny, ...).
	public static void Clips (MonoBehaviour script)
	{
		foreach (System.Reflection.FieldInfo f in script.GetType().GetFields())
			if (f.FieldType == typeof(AudioClip)) f.SetValue(script, Clip(f.Name));
	}

	public static AudioSource Audio (GameObject go)
	{
		return go.AddComponent<AudioSource>();
	}

	// The object that carries the player's choices from scene to scene: made once, kept by DontDestroyOnLoad.
	public static void Persistent ()
	{
		GameObject data = new GameObject("DataController");
		data.AddComponent<DataController>();
		data.AddComponent<Tips>();
	}
}
