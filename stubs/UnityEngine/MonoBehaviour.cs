// Stand-in for the engine's UnityEngine.MonoBehaviour and its coroutine types (Coroutine, WaitForSeconds, WaitForEndOfFrame, ...).
using System.Collections;

namespace UnityEngine
{
	// Awake, Start and Update are found by reflection at any access level, as the engine does;
	// Engine calls them.
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		// Runs the first step at once; the rest runs in Engine.Frame's coroutine pass.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Engine.StopCoroutine(this, routine);
		}

		internal override void ResetForClone()
		{
			awoken = false;
			started = false;
		}
	}

	public class YieldInstruction
	{
	}

	// A running coroutine, as StartCoroutine returns it; yield it to wait for it to end.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		internal object waitingFor;
		internal int yieldFrame;
		internal double resumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}
	}

	// Resumes once that much Time.time has passed.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	// Resumes after this frame's coroutine pass (or the next frame's, when yielded between frames).
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
