// Stand-in for the engine's UnityEngine.Component and UnityEngine.Behaviour: a part of a game object.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
		}

		// The name of the object it is on.
		public override string name
		{
			get { return owner == null ? base.name : owner.name; }
			set
			{
				if (owner == null)
					base.name = value;
				else
					owner.name = value;
			}
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}

		// Called on a fresh copy made by Instantiate, before it joins the scene.
		internal virtual void ResetForClone()
		{
		}
	}

	public class Behaviour : Component
	{
		private bool enabledValue = true;

		// A disabled behaviour gets no Start or Update.
		public bool enabled
		{
			get { return enabledValue; }
			set { enabledValue = value; }
		}
	}
}
