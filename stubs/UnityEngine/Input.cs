// Stand-in for the engine's UnityEngine.Input and KeyCode: keys the host pressed (Engine.PressKey) for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Return = 13,
		Escape = 27,
		Space = 32
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		// A pressed key goes down and up within its frame.
		public static bool GetKeyDown(KeyCode key)
		{
			return pressed.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return pressed.Contains(key);
		}

		internal static void Press(KeyCode key)
		{
			pending.Add(key);
		}

		internal static void BeginFrame()
		{
			pressed.Clear();
			pressed.UnionWith(pending);
			pending.Clear();
		}

		internal static void EndFrame()
		{
			pressed.Clear();
		}

		internal static void Clear()
		{
			pending.Clear();
			pressed.Clear();
		}
	}
}
