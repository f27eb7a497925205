// Stand-in for the engine's UnityEngine.Events: UnityAction and UnityEvent, lists of listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase
	{
		internal List<Delegate> listeners = new List<Delegate>();

		// A copy with its own listener list, for Instantiate.
		internal UnityEventBase Copy()
		{
			UnityEventBase copy = (UnityEventBase)MemberwiseClone();
			copy.listeners = new List<Delegate>(listeners);
			return copy;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		// Calls the listeners in the order they were added.
		public void Invoke()
		{
			foreach (Delegate d in listeners.ToArray())
				((UnityAction)d)();
		}
	}
}
