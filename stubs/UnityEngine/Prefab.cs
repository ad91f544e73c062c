// Stand-in of the Unity engine: prefab files, XML descriptions of a GameObject tree, loaded as templates.
// <GameObject name tag layer active position rotation scale> holds <Component type="X"> (child
// elements set fields or properties) and child <GameObject>s. Values: numbers, bools, strings,
// enums by name, "(x, y, z)" vectors, "(x, y, z, w)" quaternions, "(r, g, b, a)" or "RGBA(...)"
// colours, "res:path" assets, "ref:a/b" objects of this prefab, <item> lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;

namespace UnityEngine
{
	internal sealed class Prefab
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		GameObject m_Root;
		List<Action> m_Fixups = new List<Action>();

		internal static GameObject Load(string file, string name)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(file);
			Prefab p = new Prefab();
			bool building = GameObject.s_BuildingTemplate;
			GameObject.s_BuildingTemplate = true;
			try
			{
				p.m_Root = p.Build(doc.DocumentElement, null, name);
			}
			finally
			{
				GameObject.s_BuildingTemplate = building;
			}
			foreach (Action fix in p.m_Fixups)
				fix();
			return p.m_Root;
		}

		GameObject Build(XmlElement el, Transform parent, string defaultName)
		{
			string name = el.GetAttribute("name");
			GameObject go = new GameObject(name.Length > 0 ? name : defaultName);
			if (el.HasAttribute("tag"))
				go.tag = el.GetAttribute("tag");
			if (el.HasAttribute("layer"))
			{
				string layer = el.GetAttribute("layer");
				int n;
				go.layer = int.TryParse(layer, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : LayerMask.NameToLayer(layer);
			}
			if (el.HasAttribute("active"))
				go.m_Active = bool.Parse(el.GetAttribute("active"));
			Transform t = go.transform;
			if (el.HasAttribute("position"))
				t.localPosition = (Vector3)ParseScalar(typeof(Vector3), el.GetAttribute("position"));
			if (el.HasAttribute("rotation"))
			{
				float[] n = Numbers(el.GetAttribute("rotation"));
				t.localRotation = n.Length >= 4 ? new Quaternion(n[0], n[1], n[2], n[3]) : Quaternion.Euler(n[0], n[1], n[2]);
			}
			if (el.HasAttribute("scale"))
				t.localScale = (Vector3)ParseScalar(typeof(Vector3), el.GetAttribute("scale"));
			if (parent != null)
				t.AttachClone(parent);

			HashSet<Component> configured = new HashSet<Component>();
			foreach (XmlNode node in el.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if (child == null || child.Name != "Component")
					continue;
				Type type = FindType(child.GetAttribute("type"));
				Component c = null;
				// A component added before by [RequireComponent] is the one described.
				foreach (Component existing in go.m_Components)
				{
					if (existing.GetType() == type && !configured.Contains(existing))
					{
						c = existing;
						break;
					}
				}
				if (c == null)
					c = go.AddComponent(type);
				configured.Add(c);
				foreach (XmlNode m in child.ChildNodes)
				{
					if (m is XmlElement)
						SetMember(c, (XmlElement)m);
				}
			}
			foreach (XmlNode node in el.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if (child != null && child.Name == "GameObject")
					Build(child, t, "GameObject");
			}
			return go;
		}

		static Type FindType(string name)
		{
			Type type;
			if (s_Types.TryGetValue(name, out type))
				return type;
			List<Assembly> assemblies = new List<Assembly>();
			assemblies.Add(typeof(Object).Assembly);
			assemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies());
			foreach (Assembly a in assemblies)
			{
				Type[] types;
				try
				{
					types = a.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t))
					{
						s_Types[name] = t;
						return t;
					}
				}
			}
			// An unknown component type stops the whole load with an exception here, whereas Unity
			// still loads a prefab whose script is missing and keeps an empty missing-script slot
			// on that object.
			throw new Exception("Prefab: no component type " + name);
		}

		// A field (public or [SerializeField]) or a settable property named by the element.
		void SetMember(object target, XmlElement el)
		{
			string member = el.Name;
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(member, Flags | BindingFlags.DeclaredOnly);
				if (f != null && !f.IsStatic)
				{
					object current = f.GetValue(target);
					Assign(f.FieldType, el, current, v => f.SetValue(target, v));
					return;
				}
			}
			PropertyInfo p = target.GetType().GetProperty(member, Flags);
			if (p != null && p.CanWrite)
			{
				object current = p.CanRead ? p.GetValue(target, null) : null;
				Assign(p.PropertyType, el, current, v => p.SetValue(target, v, null));
				return;
			}
			// An element that matches no member stops the load with an exception here, whereas
			// Unity silently drops serialized data that no field of the class takes.
			throw new Exception("Prefab: " + target.GetType().Name + " has no member " + member);
		}

		void Assign(Type type, XmlElement el, object current, Action<object> set)
		{
			string text = el.InnerText.Trim();
			if (typeof(Object).IsAssignableFrom(type))
			{
				if (text.StartsWith("res:"))
					set(Resources.Load(text.Substring(4), type));
				else if (text.StartsWith("ref:"))
				{
					string path = text.Substring(4);
					m_Fixups.Add(() => set(Reference(path, type)));
				}
				else
					set(null);
				return;
			}
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type e = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				List<XmlElement> items = new List<XmlElement>();
				foreach (XmlNode n in el.ChildNodes)
				{
					if (n is XmlElement)
						items.Add((XmlElement)n);
				}
				IList list;
				if (type.IsArray)
					list = Array.CreateInstance(e, items.Count);
				else
				{
					list = (IList)Activator.CreateInstance(type);
					for (int i = 0; i < items.Count; i++)
						list.Add(e.IsValueType ? Activator.CreateInstance(e) : null);
				}
				for (int i = 0; i < items.Count; i++)
				{
					int index = i;
					Assign(e, items[i], null, v => list[index] = v);
				}
				set(list);
				return;
			}
			if (!type.IsPrimitive && !type.IsEnum && type != typeof(string) && type.Assembly != typeof(Object).Assembly
				&& el.HasChildNodes && el.FirstChild is XmlElement)
			{
				object o = current ?? Activator.CreateInstance(type, true);
				foreach (XmlNode n in el.ChildNodes)
				{
					if (n is XmlElement)
						SetMember(o, (XmlElement)n);
				}
				set(o);
				return;
			}
			set(ParseScalar(type, text));
		}

		Object Reference(string path, Type type)
		{
			Transform t = path == "" || path == "." ? m_Root.transform : m_Root.transform.Find(path);
			if (t == null)
				throw new Exception("Prefab: no object " + path + " in " + m_Root.name);
			if (type == typeof(GameObject))
				return t.gameObject;
			if (type == typeof(Transform) || type == typeof(Component))
				return t;
			return t.GetComponent(type);
		}

		static float[] Numbers(string text)
		{
			MatchCollection ms = Regex.Matches(text, @"[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?");
			float[] n = new float[ms.Count];
			for (int i = 0; i < n.Length; i++)
				n[i] = float.Parse(ms[i].Value, NumberStyles.Float, CultureInfo.InvariantCulture);
			return n;
		}

		static object ParseScalar(Type type, string text)
		{
			if (type == typeof(string))
				return text;
			if (type == typeof(bool))
				return bool.Parse(text);
			if (type.IsEnum)
				return Enum.Parse(type, text, true);
			if (type.IsPrimitive)
				return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
			float[] n = Numbers(text);
			if (type == typeof(Vector2))
				return new Vector2(n[0], n[1]);
			if (type == typeof(Vector3))
				return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
			if (type == typeof(Vector4))
				return new Vector4(n[0], n[1], n[2], n[3]);
			if (type == typeof(Quaternion))
				return n.Length >= 4 ? new Quaternion(n[0], n[1], n[2], n[3]) : Quaternion.Euler(n[0], n[1], n[2]);
			if (type == typeof(Color))
				return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
			if (type == typeof(Color32))
				return new Color32((byte)n[0], (byte)n[1], (byte)n[2], n.Length > 3 ? (byte)n[3] : (byte)255);
			if (type == typeof(Rect))
				return new Rect(n[0], n[1], n[2], n[3]);
			throw new Exception("Prefab: cannot read a " + type.Name + " from '" + text + "'");
		}
	}
}
