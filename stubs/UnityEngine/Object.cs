// Stand-in of the Unity engine: Object, the base of every engine object (fake null, Destroy, Find, Instantiate).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextInstanceID = 1;

		string m_Name = "";
		int m_InstanceID;
		internal bool m_Destroyed;
		internal bool m_DestroyQueued;

		public Object()
		{
			m_InstanceID = s_NextInstanceID++;
		}

		// Not virtual: some scripts hide it with a field of the same name.
		public string name
		{
			get
			{
				Component c = this as Component;
				if (c != null)
					return c.gameObject.name;
				return m_Name;
			}
			set
			{
				Component c = this as Component;
				if (c != null)
					c.gameObject.name = value;
				else
					m_Name = value;
			}
		}

		public int GetInstanceID()
		{
			return m_InstanceID;
		}

		public override int GetHashCode()
		{
			return m_InstanceID;
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (other != null && o == null)
				return false;
			return CompareBaseObjects(this, o);
		}

		public override string ToString()
		{
			if (m_Destroyed)
				return "null";
			return name + " (" + GetType().FullName + ")";
		}

		static bool IsNullLike(Object o)
		{
			return ReferenceEquals(o, null) || o.m_Destroyed;
		}

		static bool CompareBaseObjects(Object a, Object b)
		{
			bool an = IsNullLike(a);
			bool bn = IsNullLike(b);
			if (an && bn)
				return true;
			if (an || bn)
				return false;
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object x, Object y)
		{
			return CompareBaseObjects(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !CompareBaseObjects(x, y);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNullLike(exists);
		}

		// Destroyed at the end of the current frame.
		public static void Destroy(Object obj)
		{
			if (IsNullLike(obj) || obj.m_DestroyQueued)
				return;
			obj.m_DestroyQueued = true;
			PlayerLoop.QueueDestroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNullLike(obj))
				return;
			obj.DestroyNow();
		}

		internal virtual void DestroyNow()
		{
			m_Destroyed = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in PlayerLoop.FindLive(type))
				return o;
			return null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> list = new List<Object>(PlayerLoop.FindLive(type));
			return list.ToArray();
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, null, null);
		}

		// A plain copy of an object that is not part of a scene (mesh, material ...).
		internal virtual Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_InstanceID = s_NextInstanceID++;
			copy.m_DestroyQueued = false;
			return copy;
		}
	}
}
