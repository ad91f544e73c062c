// Stand-in of the NGUI toolkit: text widget.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
	}

	[HideInInspector][SerializeField] string mText = "";
	[HideInInspector][SerializeField] bool mMultiline = true;
	[HideInInspector][SerializeField] Effect mEffectStyle = Effect.None;
	[HideInInspector][SerializeField] Color mEffectColor = Color.black;
	[HideInInspector][SerializeField] Vector2 mEffectDistance = Vector2.one;

	/// <summary>
	/// Text shown by the label; null is kept as an empty string.
	/// </summary>
	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public bool multiLine { get { return mMultiline; } }

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set { mEffectStyle = value; }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}

	public Vector2 effectDistance
	{
		get { return mEffectDistance; }
		set { mEffectDistance = value; }
	}
}
