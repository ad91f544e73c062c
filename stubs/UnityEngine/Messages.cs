// Stand-in of the Unity engine: the reflection that delivers messages (Awake, Update, SendMessage ...) to scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static Dictionary<Type, Dictionary<string, MethodInfo>> s_Cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		// The receiver on the most derived class that declares one; with an argument, a method taking
		// it is preferred, else one without parameters.
		internal static MethodInfo Find(Type type, string name, Type argType, bool hasArg)
		{
			MethodInfo m = null;
			if (hasArg && argType != null)
				m = FindOne(type, name, argType);
			if (m == null)
				m = FindNone(type, name);
			if (m == null && hasArg && argType == null)
				m = FindOne(type, name, null);
			return m;
		}

		static MethodInfo FindOne(Type type, string name, Type argType)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name)
						continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (argType == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(argType)))
						return m;
				}
			}
			return null;
		}

		static MethodInfo FindNone(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name == name && m.GetParameters().Length == 0)
						return m;
				}
			}
			return null;
		}

		static MethodInfo FindCached(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!s_Cache.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo>();
				s_Cache[type] = byName;
			}
			MethodInfo m;
			if (!byName.TryGetValue(name, out m))
			{
				m = Find(type, name, null, false);
				byName[name] = m;
			}
			return m;
		}

		// A message without argument; false when the script has no such method.
		internal static bool Call(MonoBehaviour target, string name)
		{
			MethodInfo m = FindCached(target.GetType(), name);
			if (m == null)
				return false;
			Invoke(target, m, null);
			return true;
		}

		static void Invoke(MonoBehaviour target, MethodInfo m, object[] args)
		{
			object result;
			try
			{
				result = m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return;
			}
			// Any message whose method returns an IEnumerator is started as a coroutine here,
			// Awake and Update included, unlike Unity, which does this only for certain messages
			// such as Start.
			IEnumerator routine = result as IEnumerator;
			if (routine != null && target.m_GameObject.activeInHierarchy)
				target.StartCoroutine(routine);
		}

		// SendMessage to every script of an active object, enabled or not.
		internal static bool SendToObject(GameObject go, string name, object value)
		{
			if (!go.activeInHierarchy)
				return false;
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed)
					continue;
				MethodInfo m = Find(mb.GetType(), name, value != null ? value.GetType() : null, true);
				if (m == null)
					continue;
				received = true;
				Invoke(mb, m, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			return received;
		}
	}
}
