// Stand-in of the NGUI toolkit: scroll bar with a value and a bar size from 0 to 1.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	public delegate void OnScrollBarChange (UIScrollBar sb);

	public OnScrollBarChange onChange;

	[HideInInspector][SerializeField] float mScroll = 0f;
	[HideInInspector][SerializeField] float mSize = 1f;

	/// <summary>
	/// Position of the bar, 0 to 1. A change raises onChange.
	/// </summary>
	public float scrollValue
	{
		get { return mScroll; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mScroll != val)
			{
				mScroll = val;
				if (onChange != null) onChange(this);
			}
		}
	}

	/// <summary>
	/// Size of the bar relative to the whole, 0 to 1. A change raises onChange.
	/// </summary>
	public float barSize
	{
		get { return mSize; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mSize != val)
			{
				mSize = val;
				if (onChange != null) onChange(this);
			}
		}
	}
}
