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

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components)
				AddComponent(t);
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

		public GameObject gameObject
		{
			get { return this; }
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

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		// Constructs the component with its parameterless constructor, so field initialisers run.
		// Adding a RectTransform replaces the object's Transform, as the engine does.
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
				return ReplaceTransform(type);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		private Transform ReplaceTransform(Type type)
		{
			Transform old = transformValue;
			if (type.IsInstanceOfType(old))
				return old;
			Transform t = (Transform)Activator.CreateInstance(type, true);
			t.owner = this;
			t.position = old.position;
			t.rotation = old.rotation;
			t.parentValue = old.parentValue;
			t.children = old.children;
			foreach (Transform child in t.children)
				child.parentValue = t;
			if (t.parentValue != null)
				t.parentValue.children[t.parentValue.children.IndexOf(old)] = t;
			components[components.IndexOf(old)] = t;
			transformValue = t;
			old.destroyed = true;
			return t;
		}

		// Null when there is none; matches subclasses and interfaces.
		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T)
					return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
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
