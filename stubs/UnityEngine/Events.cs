// Stand-in for the engine's UnityEngine.Events: UnityAction and UnityEvent, lists of listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal List<Delegate> listeners = new List<Delegate>();

		public void RemoveAllListeners()
		{
			listeners.Clear();
		}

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

		public void RemoveListener(UnityAction call)
		{
			listeners.RemoveAll(d => d.Equals(call));
		}

		// Calls the listeners in the order they were added.
		public void Invoke()
		{
			foreach (Delegate d in listeners.ToArray())
				((UnityAction)d)();
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			listeners.Add(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			listeners.RemoveAll(d => d.Equals(call));
		}

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in listeners.ToArray())
				((UnityAction<T0>)d)(arg0);
		}
	}
}
