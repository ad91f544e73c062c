// Stand-in of the NGUI toolkit: root of the UI; scales it so that one unit is one pixel of a fixed height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 768;

	void Awake ()
	{
		Update();
	}

	void Update ()
	{
		float size = 2f / manualHeight;
		transform.localScale = new Vector3(size, size, size);
	}
}
