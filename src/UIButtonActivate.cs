/*
 * On click, sets the target's active state to state, if a target is assigned.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick ()
	{
		if (target != null)
			NGUITools.SetActive(target, state);
	}
}
