// Stand-in of the NGUI toolkit: tooltip shown beside the pointer.
using UnityEngine;

public class UITooltip : MonoBehaviour
{
	/// <summary>
	/// Label that shows the tooltip text; hidden while there is none.
	/// </summary>
	public UILabel text;

	static UITooltip mInstance;
	static GameObject mTarget;

	void Awake ()
	{
		mInstance = this;
	}

	void OnDestroy ()
	{
		if (mInstance == this) mInstance = null;
	}

	/// <summary>
	/// Shows the object's tooltip text; null or empty hides the tooltip.
	/// </summary>
	static public void ShowText (GameObject go, string tooltipText)
	{
		if (string.IsNullOrEmpty(tooltipText))
		{
			// Only the object that showed the tooltip hides it.
			if (mTarget != go) return;
			mTarget = null;
			if (mInstance != null && mInstance.text != null) NGUITools.SetActive(mInstance.text.gameObject, false);
		}
		else
		{
			mTarget = go;
			if (mInstance != null && mInstance.text != null)
			{
				mInstance.text.text = tooltipText;
				NGUITools.SetActive(mInstance.text.gameObject, true);
			}
		}
	}
}
