// Stand-in for the engine's UnityEngine.Debug: log lines go to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message == null ? "Null" : message.ToString());
		}

		public static void LogError(object message)
		{
			Log("Error: " + message);
		}
	}
}
