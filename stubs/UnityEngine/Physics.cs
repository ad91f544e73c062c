// Stand-in of the Unity engine: Physics. Rays are tested against the world bounds of enabled
// colliders on active objects; trigger contacts are found by overlapping bounds.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Physics
	{
		// Pairs that touched at the last SimulateTriggers call, by ordered instance ids.
		static Dictionary<long, Collider[]> s_Contacts = new Dictionary<long, Collider[]>();

		static List<Collider> ActiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (c != null && c.enabled && c.gameObject.activeInHierarchy)
					list.Add(c);
			}
			return list;
		}

		// A ray that starts inside a collider does not hit it, as in Unity.
		internal static bool RaycastCollider(Collider c, Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			Bounds b = c.bounds;
			if (b.Contains(ray.origin))
				return false;
			float d;
			if (!b.IntersectRay(ray, out d) || d > maxDistance)
				return false;
			hit.m_Distance = d;
			hit.m_Collider = c;
			return true;
		}

		static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in ActiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				RaycastHit hit;
				if (RaycastCollider(c, ray, out hit, distance))
					hits.Add(hit);
			}
			hits.Sort(delegate(RaycastHit a, RaycastHit b) { return a.distance.CompareTo(b.distance); });
			return hits.ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		// Stand-in only, called by PlayerLoop once a frame: colliders whose world bounds overlap,
		// one of them a trigger, get OnTriggerStay (every call) and OnTriggerExit (once they part,
		// or one is disabled, deactivated or destroyed).
		public static void SimulateTriggers()
		{
			List<Collider> colliders = ActiveColliders();
			Bounds[] bounds = new Bounds[colliders.Count];
			for (int i = 0; i < colliders.Count; i++)
				bounds[i] = colliders[i].bounds;

			Dictionary<long, Collider[]> contacts = new Dictionary<long, Collider[]>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i];
					Collider b = colliders[j];
					if (!a.isTrigger && !b.isTrigger)
						continue;
					if (!bounds[i].Intersects(bounds[j]))
						continue;
					contacts[Key(a, b)] = new Collider[] { a, b };
				}
			}

			Dictionary<long, Collider[]> previous = s_Contacts;
			s_Contacts = contacts;
			foreach (KeyValuePair<long, Collider[]> pair in previous)
			{
				if (!contacts.ContainsKey(pair.Key))
					Send("OnTriggerExit", pair.Value[0], pair.Value[1]);
			}
			foreach (KeyValuePair<long, Collider[]> pair in contacts)
				Send("OnTriggerStay", pair.Value[0], pair.Value[1]);
		}

		static long Key(Collider a, Collider b)
		{
			long ia = (uint)a.GetInstanceID();
			long ib = (uint)b.GetInstanceID();
			return ia < ib ? (ia << 32) | ib : (ib << 32) | ia;
		}

		static void Send(string message, Collider a, Collider b)
		{
			if (a != null && a.gameObject.activeInHierarchy)
				a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
			if (b != null && b.gameObject.activeInHierarchy)
				b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
		}
	}
}
