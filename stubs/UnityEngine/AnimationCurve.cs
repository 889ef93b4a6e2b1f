// Plain stand-in for the Unity engine (no Unity here): AnimationCurve, keys joined linearly (no tangents),
// held flat before the first key and after the last; a curve without keys evaluates to 0.
using System;

namespace UnityEngine
{
	public class AnimationCurve
	{
		Keyframe[] keys = new Keyframe[0];

		public AnimationCurve ()
		{
		}

		public AnimationCurve (params Keyframe[] keys)
		{
			this.keys = (Keyframe[])keys.Clone();
			Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
		}

		public float Evaluate (float time)
		{
			if (keys.Length == 0)
				return 0f;
			if (time <= keys[0].time)
				return keys[0].value;
			for (int i = 1; i < keys.Length; i++) {
				if (time < keys[i].time) {
					Keyframe a = keys[i - 1], b = keys[i];
					return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
				}
			}
			return keys[keys.Length - 1].value;
		}
	}
}
