// Stand-in of the Unity engine: GameObject, a named holder of components in the transform hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		// Set while the prefab loader builds a template: such objects are not in the scene.
		internal static bool s_BuildingTemplate;

		internal List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_Template;
		internal bool m_Active = true;
		string m_Tag = "Untagged";
		int m_Layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			m_Template = s_BuildingTemplate;
			if (!m_Template)
				PlayerLoop.Register(this);
			m_Transform = (Transform)CreateComponent(typeof(Transform));
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Any string is taken here, while Unity throws when the tag is not defined in the tag
		/// manager.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		/// <summary>
		/// Any int is taken here, while Unity rejects layers outside 0 to 31 with an error.
		/// </summary>
		public int layer { get { return m_Layer; } set { m_Layer = value; } }

		public bool activeSelf { get { return m_Active; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_Template || m_Destroyed || !m_Active)
					return false;
				Transform p = m_Transform.m_Parent;
				return p == null || p.m_GameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_Active == value)
				return;
			bool was = activeInHierarchy;
			m_Active = value;
			bool now = activeInHierarchy;
			if (!was && now)
				ActivateTree();
			else if (was && !now)
				DeactivateTree();
		}

		// Awake/OnEnable on every component of this object and its active children.
		internal void ActivateTree()
		{
			foreach (Component c in m_Components.ToArray())
			{
				if (!c.m_Destroyed && activeInHierarchy)
					c.OnActivated();
			}
			foreach (Transform child in m_Transform.m_Children.ToArray())
			{
				if (child.m_GameObject.m_Active)
					child.m_GameObject.ActivateTree();
			}
		}

		internal void DeactivateTree()
		{
			foreach (Component c in m_Components.ToArray())
			{
				if (!c.m_Destroyed)
					c.OnDeactivated();
			}
			foreach (Transform child in m_Transform.m_Children.ToArray())
			{
				if (child.m_GameObject.m_Active)
					child.m_GameObject.DeactivateTree();
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Any component type is added here, even a second Transform or a class marked
		/// DisallowMultipleComponent, while Unity refuses those and returns null.
		/// </summary>
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type needed in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (needed != null && GetComponent(needed) == null)
						AddComponent(needed);
				}
			}
			Component c = CreateComponent(componentType);
			if (activeInHierarchy)
				c.OnActivated();
			return c;
		}

		// A new component with Unity's serialization defaults and no message sent.
		internal Component CreateComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (!m_Template)
				PlayerLoop.Register(c);
			SerializedFields.ApplyDefaults(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
					return c;
			}
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
					list.Add(c);
			}
			return list.ToArray();
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in GetComponents(typeof(T)))
				list.Add((T)(object)c);
			return list.ToArray();
		}

		// Depth first; this object first. Inactive objects are skipped unless includeInactive.
		internal void CollectInChildren(Type type, bool includeInactive, List<Component> list, bool firstOnly)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
				{
					list.Add(c);
					if (firstOnly)
						return;
				}
			}
			foreach (Transform child in m_Transform.m_Children)
			{
				child.m_GameObject.CollectInChildren(type, includeInactive, list, firstOnly);
				if (firstOnly && list.Count > 0)
					return;
			}
		}

		public Component GetComponentInChildren(Type type)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(type, false, list, true);
			return list.Count > 0 ? list[0] : null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T));
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(type, includeInactive, list, false);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			foreach (Component c in GetComponentsInChildren(typeof(T), includeInactive))
				list.Add((T)(object)c);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Messages.SendToObject(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = Broadcast(methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		bool Broadcast(string methodName, object parameter)
		{
			bool received = Messages.SendToObject(this, methodName, parameter);
			foreach (Transform child in m_Transform.m_Children.ToArray())
			{
				if (child.m_GameObject.Broadcast(methodName, parameter))
					received = true;
			}
			return received;
		}

		// Unity 4 shortcuts.
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		// By name, or by a path "a/b" from a root; active objects only.
		public static GameObject Find(string name)
		{
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (Object o in PlayerLoop.FindLive(typeof(GameObject)))
			{
				GameObject go = (GameObject)o;
				if (slash < 0)
				{
					if (go.name == first && (!name.StartsWith("/") || go.m_Transform.m_Parent == null))
						return go;
				}
				else if (go.name == first && go.m_Transform.m_Parent == null)
				{
					Transform t = go.m_Transform.Find(path.Substring(slash + 1));
					if (t != null && t.m_GameObject.activeInHierarchy)
						return t.m_GameObject;
				}
			}
			return null;
		}

		internal override void DestroyNow()
		{
			if (m_Destroyed)
				return;
			if (activeInHierarchy)
				DeactivateTree();
			SendDestroyTree();
			Transform parent = m_Transform.m_Parent;
			if (parent != null)
				parent.m_Children.Remove(m_Transform);
			m_Transform.m_Parent = null;
			MarkDestroyedTree();
		}

		void SendDestroyTree()
		{
			foreach (Component c in m_Components.ToArray())
			{
				if (!c.m_Destroyed)
					c.OnDestroying();
			}
			foreach (Transform child in m_Transform.m_Children.ToArray())
				child.m_GameObject.SendDestroyTree();
		}

		void MarkDestroyedTree()
		{
			foreach (Transform child in m_Transform.m_Children.ToArray())
				child.m_GameObject.MarkDestroyedTree();
			foreach (Component c in m_Components)
			{
				c.m_Destroyed = true;
				PlayerLoop.Unregister(c);
			}
			m_Destroyed = true;
			PlayerLoop.Unregister(this);
		}
	}
}
