// Plain stand-in for the Unity engine (no Unity here): Rect, a screen rectangle from its top-left corner.
namespace UnityEngine
{
	public struct Rect
	{
		public Rect (float left, float top, float width, float height)
		{
			this.x = left;
			this.y = top;
			this.width = width;
			this.height = height;
		}

		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }

		// True when the point's x and y lie inside (the right and bottom edges are outside).
		public bool Contains (Vector3 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}
}
