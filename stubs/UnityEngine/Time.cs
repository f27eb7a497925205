// Stand-in for the engine's UnityEngine.Time: the frame's deltaTime and the time since the scene loaded, set by Engine.Frame.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }

		public static float time { get; private set; }

		internal static void Set(float delta, double now)
		{
			deltaTime = delta;
			time = (float)now;
		}
	}
}
