// Stand-in of the Unity engine: which fields Unity serializes, their default instances, and their copy on Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
	/// <summary>
	/// Of collects, per type, the instance fields Unity would serialize, walking base classes up to
	/// Object and caching the result in s_Fields. ApplyDefaults then fills null strings, arrays,
	/// lists and plain serializable classes, recursing into them until MaxDepth. Copy copies each
	/// field for a clone. References found in the map are swapped for their clones. Arrays, lists
	/// and user plain classes are copied element by element or field by field. Engine plain classes
	/// are copied shallowly with MemberwiseClone. Anything deeper than MaxDepth becomes null.
	/// ApplyDefaults runs last.
	/// </summary>
	internal static class SerializedFields
	{
		const int MaxDepth = 7;
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		// Instance fields that are public or [SerializeField], not readonly, not [NonSerialized], of a serializable type.
		internal static FieldInfo[] Of(Type type)
		{
			FieldInfo[] result;
			if (s_Fields.TryGetValue(type, out result))
				return result;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
						continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
						continue;
					if (!IsSerializable(f.FieldType, true))
						continue;
					list.Add(f);
				}
			}
			result = list.ToArray();
			s_Fields[type] = result;
			return result;
		}

		static bool IsSerializable(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string))
				return true;
			if (typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return allowCollection && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return allowCollection && IsSerializable(t.GetGenericArguments()[0], false);
			if (t.Assembly == typeof(Object).Assembly && t.IsValueType)
				return true;
			return IsPlainSerializable(t);
		}

		// A user [Serializable] class or struct, stored by value.
		static bool IsPlainSerializable(Type t)
		{
			if (t.IsAbstract || t.IsInterface || t.IsGenericType || !t.IsSerializable)
				return false;
			if (typeof(Delegate).IsAssignableFrom(t) || typeof(Object).IsAssignableFrom(t))
				return false;
			if (t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System")))
				return false;
			if (t.Assembly == typeof(Object).Assembly && t.IsValueType)
				return false;
			return true;
		}

		static object NewPlain(Type t)
		{
			try
			{
				return Activator.CreateInstance(t, true);
			}
			catch (MissingMethodException)
			{
				return FormatterServices.GetUninitializedObject(t);
			}
		}

		// Fills null serialized fields as Unity does: empty arrays and lists, "", new plain instances.
		internal static void ApplyDefaults(object target)
		{
			ApplyDefaults(target, 0);
		}

		static void ApplyDefaults(object target, int depth)
		{
			foreach (FieldInfo f in Of(target.GetType()))
			{
				object v = f.GetValue(target);
				object filled = Default(f.FieldType, v, depth);
				if (!ReferenceEquals(filled, v) || f.FieldType.IsValueType && IsPlainSerializable(f.FieldType))
					f.SetValue(target, filled);
			}
		}

		static object Default(Type t, object v, int depth)
		{
			if (typeof(Object).IsAssignableFrom(t) || t.IsPrimitive || t.IsEnum)
				return v;
			if (t == typeof(string))
				return v ?? "";
			if (depth >= MaxDepth)
				return v;
			if (t.IsArray)
			{
				Type e = t.GetElementType();
				Array a = (Array)v ?? Array.CreateInstance(e, 0);
				if (IsPlainSerializable(e) || e == typeof(string))
				{
					for (int i = 0; i < a.Length; i++)
						a.SetValue(Default(e, a.GetValue(i), depth + 1), i);
				}
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type e = t.GetGenericArguments()[0];
				IList l = (IList)v ?? (IList)Activator.CreateInstance(t);
				if (IsPlainSerializable(e) || e == typeof(string))
				{
					for (int i = 0; i < l.Count; i++)
						l[i] = Default(e, l[i], depth + 1);
				}
				return l;
			}
			if (IsPlainSerializable(t))
			{
				object o = v ?? NewPlain(t);
				ApplyDefaults(o, depth + 1);
				return o;
			}
			return v;
		}

		// Copies the serialized fields of one component to its clone; objects inside the cloned tree
		// are replaced by their clones.
		internal static void Copy(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Of(from.GetType()))
				f.SetValue(to, CopyValue(f.FieldType, f.GetValue(from), map, 0));
			ApplyDefaults(to);
		}

		static object CopyValue(Type t, object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null)
				return null;
			if (typeof(Object).IsAssignableFrom(t))
			{
				Object o = (Object)v;
				if (o == null)
					return null;
				Object clone;
				if (map.TryGetValue(o, out clone))
					return clone;
				return o;
			}
			if (t.IsPrimitive || t.IsEnum || t == typeof(string))
				return v;
			if (depth >= MaxDepth)
				return null;
			if (t.IsArray)
			{
				Array a = (Array)v;
				Type e = t.GetElementType();
				Array copy = Array.CreateInstance(e, a.Length);
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(CopyValue(e, a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)v;
				Type e = t.GetGenericArguments()[0];
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in l)
					copy.Add(CopyValue(e, item, map, depth + 1));
				return copy;
			}
			if (IsPlainSerializable(t) && t.Assembly == typeof(Object).Assembly)
				return s_MemberwiseClone.Invoke(v, null);
			if (IsPlainSerializable(t))
			{
				object copy = NewPlain(t);
				foreach (FieldInfo f in Of(t))
					f.SetValue(copy, CopyValue(f.FieldType, f.GetValue(v), map, depth + 1));
				return copy;
			}
			// Engine value types (Vector3, Color ...).
			return v;
		}
	}
}
