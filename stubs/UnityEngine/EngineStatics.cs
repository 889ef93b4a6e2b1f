// Plain stand-in for the Unity engine (no Unity here): Time, Application, Screen, Debug, Resources, Input and the
// script attributes. Each reads the running game, Engine.Current; the host sets the input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { Engine e = Engine.Current; return e.inFixedStep ? Engine.fixedDeltaTime * (e.timeScale > 0 ? 1 : 0) : e.deltaTime; } }
		public static float time { get { return Engine.Current.time; } }
		public static float timeScale { get { return Engine.Current.timeScale; } set { Engine.Current.timeScale = value; } }
	}

	public static class Application
	{
		public static int loadedLevel { get { return Engine.Current.loadedLevel; } }
		public static string loadedLevelName { get { return Engine.Current.loadedLevelName; } }

		// The level loads at the end of the frame, as in Unity.
		public static void LoadLevel (string name)
		{
			Engine.Current.pendingLevel = name;
		}

		public static void LoadLevel (int index)
		{
			Engine.Current.pendingLevel = Engine.SceneName(index) ?? "#" + index;
		}

		public static void Quit ()
		{
			Engine.Current.quit = true;
		}
	}

	public static class Screen
	{
		public static int width { get { return Engine.Current.screenWidth; } }
		public static int height { get { return Engine.Current.screenHeight; } }
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Engine.Current.Log(message == null ? "Null" : message.ToString());
		}

		public static void DrawLine (Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
	}

	public class Font : Object { }

	public static class Resources
	{
		// No asset files here: a font is a blank placeholder of that name.
		public static T Load<T> (string path) where T : Object
		{
			if (typeof(T) == typeof(Font)) return (T)(Object)new Font { name = path };
			return null;
		}
	}

	public static class Input
	{
		// Held axes, buttons and keys by name (1 when held), those pressed this frame, and the mouse.
		internal class State
		{
			public readonly Dictionary<string, float> held = new Dictionary<string, float>();
			public readonly HashSet<string> pressed = new HashSet<string>();
			public Vector3 mouse;
			public bool mouseClicked;
		}

		static State S { get { return Engine.Current.input; } }

		public static Vector3 mousePosition { get { return S.mouse; } }

		public static float GetAxis (string axisName) { float v; return S.held.TryGetValue(axisName, out v) ? v : 0f; }
		public static float GetAxisRaw (string axisName) { return GetAxis(axisName); }
		public static bool GetButton (string buttonName) { return GetAxis(buttonName) != 0f; }
		public static bool GetButtonDown (string buttonName) { return S.pressed.Contains(buttonName); }
		public static bool GetKey (string name) { return GetButton(name); }
		public static bool GetKeyDown (string name) { return S.pressed.Contains(name); }
		public static bool GetMouseButtonDown (int button) { return button == 0 && S.mouseClicked; }

		// Host side: hold (value, 1 for a button or key) or release an input; a new hold counts as pressed this frame.
		public static void Set (string name, float value)
		{
			if (value == 0f) { S.held.Remove(name); return; }
			if (!S.held.ContainsKey(name)) S.pressed.Add(name);
			S.held[name] = value;
		}

		public static void SetMouse (Vector3 position, bool click)
		{
			S.mouse = position;
			if (click) S.mouseClicked = true;
		}
	}

	public sealed partial class Engine
	{
		internal readonly Input.State input = new Input.State();

		partial void InputEndFrame ()
		{
			input.pressed.Clear();
			input.mouseClicked = false;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu (string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent (Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute { }
}
