// Stand-in of the Unity engine: GUIUtility, IMGUI control ids, focus and per-control state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIUtility
	{
		static Dictionary<int, object> s_StateObjects = new Dictionary<int, object>();

		// Id of the control with the keyboard focus (0: none).
		public static int keyboardControl { get; set; }

		// The state object of that type for the control id, made on first request.
		public static object GetStateObject(Type t, int controlID)
		{
			object o;
			if (!s_StateObjects.TryGetValue(controlID, out o) || o.GetType() != t)
			{
				o = Activator.CreateInstance(t);
				s_StateObjects[controlID] = o;
			}
			return o;
		}
	}
}
