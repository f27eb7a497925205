// Stand-in for the engine's UnityEngine.Screen: a size (1536x2048 after Engine.Reset) that SetResolution changes.
namespace UnityEngine
{
	public static class Screen
	{
		public const int DefaultWidth = 1536;
		public const int DefaultHeight = 2048;

		public static int width { get; private set; } = DefaultWidth;

		public static int height { get; private set; } = DefaultHeight;

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			Screen.width = width;
			Screen.height = height;
		}

		internal static void Reset()
		{
			width = DefaultWidth;
			height = DefaultHeight;
		}
	}
}
