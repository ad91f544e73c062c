// Stand-in of the Unity engine: RenderTexture, a render target. Nothing is drawn into it: it holds
// the colour a camera's Render() cleared it to.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		int m_Width;
		int m_Height;
		int m_Depth;
		internal Color m_ClearColor = Color.clear;

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_Width = width;
			m_Height = height;
			m_Depth = depth;
		}

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
		{
		}

		public override int width { get { return m_Width; } }
		public override int height { get { return m_Height; } }
		public int depth { get { return m_Depth; } set { m_Depth = value; } }

		// The target ReadPixels reads; null is the screen.
		public static RenderTexture active { get; set; }
	}
}
