// Plain stand-in for the Unity engine (no Unity here): textures, materials, shaders, renderers, lights, projectors,
// fog settings and GUITexture. Nothing is drawn: each keeps the state the scripts set, for the host and tests to read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		internal int width, height;
		Color[] pending, pixels;

		public Texture2D (int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public void SetPixels (Color[] colors)
		{
			pending = (Color[])colors.Clone();
		}

		// The pixels set takes effect on Apply, as Unity uploads them then.
		public void Apply ()
		{
			if (pending != null) pixels = (Color[])pending.Clone();
		}
	}

	public class Shader : Object
	{
		public static Shader Find (string name)
		{
			return new Shader { name = name };
		}
	}

	// Colour properties by name; color is "_Color".
	public class Material : Object
	{
		internal Renderer owner;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Shader shader;

		internal Material ()
		{
			colors["_Color"] = Color.white;
		}

		internal Material (Material source)
		{
			name = source.name;
			shader = source.shader;
			foreach (KeyValuePair<string, Color> c in source.colors) colors[c.Key] = c.Value;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public Color GetColor (string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f);
		}

		public void SetColor (string propertyName, Color color)
		{
			colors[propertyName] = color;
		}
	}

	public class Renderer : Component
	{
		Material materialField;

		public bool enabled = true;
		public bool castShadows = true;

		// This renderer's own material: made on first use, and copied when it is shared (as after Instantiate).
		public Material material
		{
			get
			{
				if (materialField == null) materialField = new Material { name = name };
				if (!ReferenceEquals(materialField.owner, this)) {
					if (materialField.owner != null) materialField = new Material(materialField);
					materialField.owner = this;
				}
				return materialField;
			}
			set { materialField = value; }
		}
	}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];

		public void SetVertexCount (int count)
		{
			Array.Resize(ref positions, count);
		}

		public void SetPosition (int index, Vector3 position)
		{
			positions[index] = position;
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class Projector : Behaviour { }

	public class GUITexture : Behaviour
	{
		public Texture texture;
	}

	public sealed partial class Engine
	{
		public Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		public float fogDensity = 0.01f;
	}

	public static class RenderSettings
	{
		public static Color fogColor { get { return Engine.Current.fogColor; } set { Engine.Current.fogColor = value; } }
		public static float fogDensity { get { return Engine.Current.fogDensity; } set { Engine.Current.fogDensity = value; } }
	}
}
