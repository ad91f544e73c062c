// Stand-in of the Unity engine: RenderTexture, a render target. Nothing is drawn into it: it holds
// the colour a camera's Render() cleared it to.
using System;

namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		int m_Width;
		int m_Height;
		int m_Depth;
		RenderTextureFormat m_Format;
		internal Color m_ClearColor = Color.clear;

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_Width = width;
			m_Height = height;
			m_Depth = depth;
			m_Format = format;
		}

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
		{
		}

		public override int width { get { return m_Width; } set { m_Width = value; } }
		public override int height { get { return m_Height; } set { m_Height = value; } }
		public int depth { get { return m_Depth; } set { m_Depth = value; } }
		public RenderTextureFormat format { get { return m_Format; } set { m_Format = value; } }

		// The target ReadPixels reads; null is the screen.
		public static RenderTexture active { get; set; }

		public bool Create() { return true; }
		public void Release() { }
	}
}
