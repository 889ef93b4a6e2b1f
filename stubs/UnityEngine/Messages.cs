// Plain stand-in for the Unity engine (no Unity here): calling a script's message by name through reflection
// (private methods too, with or without its parameter), and the serializer's part: inspector defaults and the
// field copy that Instantiate makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		static readonly Dictionary<string, MethodInfo[]> cache = new Dictionary<string, MethodInfo[]>();
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static MethodInfo[] Find (Type type, string name)
		{
			string key = type.FullName + "::" + name;
			MethodInfo[] found;
			if (!cache.TryGetValue(key, out found)) {
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(All | BindingFlags.DeclaredOnly).Where(m => m.Name == name && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
				found = list.ToArray();
				cache[key] = found;
			}
			return found;
		}

		// Calls the message on one behaviour; true when it has a method of that name. An exception is logged, as Unity does.
		internal static bool Call (MonoBehaviour target, string name, object arg, bool hasArg)
		{
			MethodInfo[] methods = Find(target.GetType(), name);
			if (methods.Length == 0) return false;
			MethodInfo m = methods.FirstOrDefault(x => x.GetParameters().Length == (hasArg ? 1 : 0)) ?? methods.FirstOrDefault(x => x.GetParameters().Length <= 1);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
			Invoke(target, m, args);
			return true;
		}

		internal static object Invoke (object target, MethodInfo m, object[] args)
		{
			try {
				return m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Engine.Current.Log(Describe(e.InnerException));
				return null;
			}
		}

		internal static string Describe (Exception e)
		{
			string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n').FirstOrDefault(l => !l.Contains("UnityEngine.")) ?? "";
			return e.GetType().Name + ": " + e.Message + " " + where.Trim();
		}
	}

	internal static class Serializer
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static bool IsEngineType (Type t)
		{
			return t.Assembly == typeof(Object).Assembly;
		}

		static bool Serialized (FieldInfo f)
		{
			// Unity also serializes non-public fields marked [SerializeField]; this stub takes
			// only public ones, so such fields get no inspector default here and Instantiate does
			// not copy them.
			return f.IsPublic && !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false);
		}

		static bool AutoCreated (Type t)
		{
			return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray
				&& (t.IsDefined(typeof(SerializableAttribute), false) || t == typeof(GUIStyle) || t == typeof(AnimationCurve))
				&& t.GetConstructor(Type.EmptyTypes) != null;
		}

		// The inspector's defaults: public GUIStyle, AnimationCurve and [Serializable] class fields start non-null.
		internal static void FillDefaults (object target)
		{
			if (IsEngineType(target.GetType())) return;
			foreach (FieldInfo f in target.GetType().GetFields(Fields))
				if (Serialized(f) && f.GetValue(target) == null && AutoCreated(f.FieldType)) {
					object value = Activator.CreateInstance(f.FieldType);
					FillDefaults(value);
					f.SetValue(target, value);
				}
		}

		static IEnumerable<FieldInfo> AllFields (Type t)
		{
			for (; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
					yield return f;
		}

		// Engine components copy their whole state; scripts copy their serialized (public) fields.
		internal static void CopyFields (Component from, Component to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in AllFields(from.GetType())) {
				if (f.IsStatic || f.IsInitOnly || f.IsLiteral) continue;
				Type owner = f.DeclaringType;
				if (owner == typeof(Object) || owner == typeof(Component) || owner == typeof(Transform) || owner == typeof(MonoBehaviour)) continue;
				if (IsEngineType(owner) ? false : !Serialized(f)) continue;
				f.SetValue(to, CopyValue(f.GetValue(from), map, IsEngineType(owner)));
			}
		}

		static object CopyValue (object value, Dictionary<object, object> map, bool engineState)
		{
			if (value == null) return null;
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			if (value is string || value.GetType().IsValueType) return value;
			if (value is Array) {
				Array a = (Array)((Array)value).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map, engineState), i);
				return a;
			}
			if (value is IList && value.GetType().IsGenericType) {
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) list.Add(CopyValue(item, map, engineState));
				return list;
			}
			if (engineState || IsEngineType(value.GetType()) || !AutoCreated(value.GetType())) return value;
			object copy = Activator.CreateInstance(value.GetType());
			foreach (FieldInfo f in AllFields(value.GetType()))
				if (Serialized(f)) f.SetValue(copy, CopyValue(f.GetValue(value), map, false));
			return copy;
		}
	}
}
