// Plain stand-in for the Unity engine (no Unity here): Mathf, float math helpers.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Unity's float helpers; Clamp01, Acos and Max are internal here, though public in Unity.
	/// </summary>
	public struct Mathf
	{
		public const float Infinity = float.PositiveInfinity;

		public static float Abs (float f)
		{
			return Math.Abs(f);
		}

		public static float Clamp (float value, float min, float max)
		{
			if (value < min)
				value = min;
			else if (value > max)
				value = max;
			return value;
		}

		internal static float Clamp01 (float value)
		{
			return Clamp(value, 0f, 1f);
		}

		internal static float Acos (float f)
		{
			return (float)Math.Acos(f);
		}

		public static float Lerp (float from, float to, float t)
		{
			return from + (to - from) * Clamp01(t);
		}

		internal static float Max (float a, float b)
		{
			return a > b ? a : b;
		}

		public static float Pow (float f, float p)
		{
			return (float)Math.Pow(f, p);
		}

		public static int FloorToInt (float f)
		{
			return (int)Math.Floor(f);
		}
	}
}
