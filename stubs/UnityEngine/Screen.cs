// Stand-in of the Unity engine: Screen, the size of the (invisible) window.
namespace UnityEngine
{
	public sealed class Screen
	{
		static int s_Width = 1024;
		static int s_Height = 768;
		static bool s_FullScreen;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		public static bool fullScreen { get { return s_FullScreen; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_Width = width;
			s_Height = height;
			s_FullScreen = fullscreen;
		}

		internal static void Reset()
		{
			SetResolution(1024, 768, false);
		}
	}
}
