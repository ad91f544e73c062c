// Stand-in of the NGUI toolkit: widget showing one sprite of an atlas, by name.
using UnityEngine;

public class UISprite : UIWidget
{
	[HideInInspector][SerializeField] string mSpriteName;

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}
