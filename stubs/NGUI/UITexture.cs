// Stand-in of the NGUI toolkit: widget showing a whole texture.
using UnityEngine;

public class UITexture : UIWidget
{
	[HideInInspector][SerializeField] Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}
}
