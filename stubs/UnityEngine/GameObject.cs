// Stand-in for the engine's UnityEngine.GameObject: a named object in the hierarchy with components and an active flag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformValue;
		internal bool activeSelfValue = true;
		// A prefab is kept outside the scene: no lifecycle calls, not found, not listed.
		internal bool isPrefab;

		public GameObject(string name) : this(name, true)
		{
		}

		// A fresh object gets a Transform, goes to the scene root and is known to the loop; a
		// clone (fresh false) is filled in and registered by Instantiate.
		internal GameObject(string name, bool fresh)
		{
			this.name = name;
			if (!fresh)
				return;
			transformValue = new Transform();
			transformValue.owner = this;
			components.Add(transformValue);
			Engine.RegisterObject(this);
		}

		public Transform transform
		{
			get { return transformValue; }
		}

		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		// True only when this object and every parent are active.
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transformValue; t != null; t = t.parentValue)
					if (!t.owner.activeSelfValue)
						return false;
				return true;
			}
		}

		// Active in the hierarchy, part of the scene (not a prefab) and not destroyed.
		internal bool IsLive
		{
			get
			{
				if (destroyed)
					return false;
				Transform t = transformValue;
				while (true)
				{
					if (!t.owner.activeSelfValue)
						return false;
					if (t.parentValue == null)
						return !t.owner.isPrefab;
					t = t.parentValue;
				}
			}
		}

		internal bool InScene
		{
			get { return !destroyed && transformValue.root.owner.isPrefab == false; }
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value)
				return;
			activeSelfValue = value;
			if (value)
				Engine.Activated(this);
			else
				Engine.StopInactiveCoroutines();
		}

		// The first scene object of that name that is active in the hierarchy, or null.
		public static GameObject Find(string name)
		{
			return Engine.Find(name);
		}

		// Constructs the component with its parameterless constructor, so field initialisers run.
		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.owner = this;
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		// Null when there is none; matches subclasses and interfaces.
		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T)
					return (T)(object)c;
			return default(T);
		}

		// In the order they were added.
		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T)
					found.Add((T)(object)c);
			return found.ToArray();
		}

		// This object first, then its children depth-first; active objects only unless asked.
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			if (includeInactive || activeInHierarchy)
				Collect(this, includeInactive, found, true);
			return found.Count > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			if (includeInactive || activeInHierarchy)
				Collect(this, includeInactive, found, false);
			return found.ToArray();
		}

		private static bool Collect<T>(GameObject go, bool includeInactive, List<T> found, bool firstOnly)
		{
			foreach (Component c in go.components)
			{
				if (!c.destroyed && c is T)
				{
					found.Add((T)(object)c);
					if (firstOnly)
						return true;
				}
			}
			foreach (Transform child in go.transformValue.children)
			{
				if (!includeInactive && !child.owner.activeSelfValue)
					continue;
				if (Collect(child.owner, includeInactive, found, firstOnly))
					return true;
			}
			return false;
		}

		internal void RemoveComponent(Component c)
		{
			components.Remove(c);
			c.destroyed = true;
		}

		// Detaches the object from its parent and marks it, its children and their components
		// destroyed; the loop forgets them.
		internal void DestroyHierarchy()
		{
			if (transformValue.parentValue != null)
				transformValue.parentValue.children.Remove(transformValue);
			transformValue.parentValue = null;
			MarkDestroyed(this);
			Engine.StopInactiveCoroutines();
		}

		internal static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			foreach (Transform child in go.transformValue.children)
				MarkDestroyed(child.owner);
		}
	}
}
