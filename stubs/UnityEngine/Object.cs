// Plain stand-in for the Unity engine (no Unity here): UnityEngine.Object, the base of every engine object.
// A destroyed object compares equal to null and converts to false, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Destroyed objects count as null for ==, != and bool, but Equals stays plain reference
	/// equality, so a destroyed object's Equals(null) is false here, unlike in Unity.
	/// </summary>
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull (Object o)
		{
			return (object)o == null || o.destroyed;
		}

		public static implicit operator bool (Object exists)
		{
			return !IsNull(exists);
		}

		public static bool operator == (Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator != (Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals (object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode () { return base.GetHashCode(); }
		public override string ToString () { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			Engine engine = Engine.Current;
			if (original is GameObject)
				return engine.Clone((GameObject)original, position, rotation);
			Component c = original as Component;
			// Other kinds of object throw here, whereas Unity also clones assets such as
			// materials.
			if (c == null) throw new ArgumentException("Instantiate takes a GameObject or a Component");
			GameObject copy = engine.Clone(c.gameObject, position, rotation);
			return copy.components[c.gameObject.components.IndexOf(c)];
		}

		public static void Destroy (Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy (Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.Current.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate (Object obj)
		{
			if (IsNull(obj)) return;
			Engine.Current.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static Object[] FindObjectsOfType (Type type)
		{
			return Engine.Current.ActiveComponents(type).Cast<Object>().ToArray();
		}
	}
}
