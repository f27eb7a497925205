// Stand-in for the engine's UnityEngine.Time: the frame's deltaTime and the time since the scene loaded, set by Engine.Frame.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }

		public static float time { get; private set; }

		public static int frameCount { get; private set; }

		internal static void Set(float delta, double now, int frame)
		{
			deltaTime = delta;
			time = (float)now;
			frameCount = frame;
		}
	}
}
