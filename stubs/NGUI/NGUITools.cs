// Stand-in of the NGUI toolkit: object helpers.
using UnityEngine;

static public class NGUITools
{
	/// <summary>
	/// Clone of the prefab as a child, on the parent's layer, with its local pose reset.
	/// </summary>
	static public GameObject AddChild (GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	static public void SetActive (GameObject go, bool state)
	{
		go.SetActive(state);
	}

	/// <summary>
	/// Whether the object exists and is active in the hierarchy.
	/// </summary>
	static public bool GetActive (GameObject go)
	{
		return go && go.activeInHierarchy;
	}
}
