// Stand-in of the NGUI toolkit: fades a widget's colour over time.
using UnityEngine;

public class TweenColor : MonoBehaviour
{
	Color mFrom = Color.white;
	Color mTo = Color.white;
	float mDuration = 1f;
	float mFactor = 0f;
	UIWidget mWidget;

	/// <summary>
	/// Colour of the widget on this object or below it.
	/// </summary>
	public Color color
	{
		get
		{
			if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
			return mWidget != null ? mWidget.color : Color.white;
		}
		set
		{
			if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
			if (mWidget != null) mWidget.color = value;
		}
	}

	void Update ()
	{
		mFactor += Time.deltaTime / mDuration;
		if (mFactor >= 1f)
		{
			color = mTo;
			enabled = false;
		}
		else color = Color.Lerp(mFrom, mTo, mFactor);
	}

	/// <summary>
	/// Starts fading the object's widget from its current colour to the given one.
	/// </summary>
	static public TweenColor Begin (GameObject go, float duration, Color color)
	{
		TweenColor comp = go.GetComponent<TweenColor>();
		if (comp == null) comp = go.AddComponent<TweenColor>();
		comp.mFrom = comp.color;
		comp.mTo = color;
		comp.mDuration = duration;
		comp.mFactor = 0f;
		comp.enabled = true;

		if (duration <= 0f)
		{
			comp.color = color;
			comp.enabled = false;
		}
		return comp;
	}
}
