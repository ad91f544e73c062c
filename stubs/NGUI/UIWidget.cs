// Stand-in of the NGUI toolkit: base of everything drawn on the UI (nothing is drawn here).
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	[HideInInspector][SerializeField] Color mColor = Color.white;
	[HideInInspector][SerializeField] int mDepth = 0;

	/// <summary>
	/// Colour tint of the widget.
	/// </summary>
	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	/// <summary>
	/// Draw order within the panel.
	/// </summary>
	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}
}
