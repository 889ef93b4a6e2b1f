// Plain stand-in for the Unity engine (no Unity here): immediate-mode GUI. Nothing is drawn: every control of the
// frame is recorded (kind, screen rect after GUI.matrix, text, control name) in the running game's list, a button is
// true when the frame's click falls in its rect, and a focused text field takes the text typed for it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// One control drawn in the last frame: Label, Box, Button, TextField or DrawTexture.
	public sealed class GuiRecord
	{
		public string kind;
		public Rect rect;
		public string text;
		public Texture texture;
		public string name;

		public override string ToString ()
		{
			return kind + " '" + text + "' (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height + ")" + (name != null ? " " + name : "");
		}
	}

	public sealed partial class Engine
	{
		// The controls drawn in the last frame, read by the host after Frame() returns.
		public readonly List<GuiRecord> gui = new List<GuiRecord>();
		// Host side: a click in GUI coordinates (top-left origin, y down) for this frame; the focused text field's
		// name, and text typed into it (taken once, from the frame after the field was first drawn focused).
		public Vector3? guiClick;
		public string guiFocus;
		public string guiTyped;

		internal Matrix4x4 guiMatrix = Matrix4x4.identity;
		internal GUISkin guiSkin = new GUISkin();
		internal string guiNextName;
		string guiFocusShown, guiFocusDrawn;

		partial void GuiBegin ()
		{
			gui.Clear();
			guiMatrix = Matrix4x4.identity;
			guiNextName = null;
			guiFocusDrawn = null;
		}

		partial void LevelCleared ()
		{
			gui.Clear();
		}

		partial void GuiEnd ()
		{
			guiClick = null;
			guiFocusShown = guiFocusDrawn;
		}

		internal GuiRecord RecordGui (string kind, Rect position, string text, Texture texture)
		{
			Vector3 a = guiMatrix.MultiplyPoint3x4(new Vector3(position.x, position.y, 0f));
			Vector3 b = guiMatrix.MultiplyPoint3x4(new Vector3(position.x + position.width, position.y + position.height, 0f));
			float x = Math.Min(a.x, b.x), y = Math.Min(a.y, b.y);
			GuiRecord r = new GuiRecord { kind = kind, rect = new Rect(x, y, Math.Max(a.x, b.x) - x, Math.Max(a.y, b.y) - y), text = text, texture = texture, name = guiNextName };
			guiNextName = null;
			gui.Add(r);
			return r;
		}

		internal string GuiTextField (Rect position, string text, int maxLength)
		{
			string name = guiNextName;
			if (name != null && name == guiFocus) {
				if (guiTyped != null && guiFocusShown == name) {
					text += guiTyped;
					guiTyped = null;
				}
				guiFocusDrawn = name;
			}
			if (text != null && maxLength >= 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
			RecordGui("TextField", position, text, null);
			return text;
		}
	}

	public static class GUI
	{
		public static GUISkin skin { get { return Engine.Current.guiSkin; } set { Engine.Current.guiSkin = value ?? new GUISkin(); } }
		public static Matrix4x4 matrix { get { return Engine.Current.guiMatrix; } set { Engine.Current.guiMatrix = value; } }

		public static void Label (Rect position, string text, GUIStyle style)
		{
			Engine.Current.RecordGui("Label", position, text, null);
		}

		public static void Label (Rect position, Texture image, GUIStyle style)
		{
			Engine.Current.RecordGui("Label", position, image != null ? image.name : "", image);
		}

		public static void Box (Rect position, string text, GUIStyle style)
		{
			Engine.Current.RecordGui("Box", position, text, null);
		}

		public static void DrawTexture (Rect position, Texture image)
		{
			Engine.Current.RecordGui("DrawTexture", position, image != null ? image.name : "", image);
		}

		// True for the first button drawn this frame whose rect holds the frame's click; the click is then used up.
		public static bool Button (Rect position, string text, GUIStyle style)
		{
			Engine e = Engine.Current;
			GuiRecord r = e.RecordGui("Button", position, text, style != null ? style.normal.background : null);
			if (e.guiClick == null || !r.rect.Contains(e.guiClick.Value)) return false;
			e.guiClick = null;
			return true;
		}

		public static string TextField (Rect position, string text, int maxLength, GUIStyle style)
		{
			return Engine.Current.GuiTextField(position, text, maxLength);
		}

		public static void SetNextControlName (string name)
		{
			Engine.Current.guiNextName = name;
		}

		public static string GetNameOfFocusedControl ()
		{
			return Engine.Current.guiFocus ?? "";
		}
	}

	public sealed class GUISkin
	{
		public GUIStyle box = new GUIStyle();
		public GUIStyle textArea = new GUIStyle();
	}

	public sealed class GUIStyle
	{
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
		public RectOffset padding = new RectOffset();
		public TextAnchor alignment;
		public bool wordWrap;
		public int fontSize;

		public GUIStyle () { }

		public GUIStyle (GUIStyle other)
		{
			font = other.font;
			normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
			padding = new RectOffset { left = other.padding.left, right = other.padding.right, top = other.padding.top };
			alignment = other.alignment;
			wordWrap = other.wordWrap;
			fontSize = other.fontSize;
		}
	}

	public sealed class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;
	}

	public sealed class RectOffset
	{
		public int left, right, top;
	}

	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1
	}
}
