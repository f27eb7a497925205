// Stand-in for the engine's player loop (not an engine API): the host loads the scene, runs frames and drives input through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Engine
	{
		public const int RandomSeed = 12345;

		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		private static bool loaded;
		private static int frameCount;
		private static double time;

		// Raised at the end of Reset, so the other stand-ins can clear their own state.
		public static event Action Cleared;

		// Starts afresh, as a new scene load does: forgets (and destroys) every object, clears Time,
		// Input, the selection, the screen size, the system language, the quit flag, reseeds
		// Random and, unless keepPrefs, clears PlayerPrefs. Then raises Cleared.
		public static void Reset(bool keepPrefs = false)
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			loaded = false;
			frameCount = 0;
			time = 0;
			Time.Set(0, 0);
			Input.Clear();
			EventSystem.current = new EventSystem();
			Screen.Reset();
			Application.Reset();
			Random.InitState(RandomSeed);
			if (!keepPrefs)
				PlayerPrefs.DeleteAll();
			if (Cleared != null)
				Cleared();
		}

		// Loads the scene built so far: Awake on every behaviour of objects active in the
		// hierarchy (in the order the behaviours were added), then Start on the enabled ones.
		public static void Load()
		{
			loaded = true;
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && !b.awoken && b.owner.IsLive)
					Awake(b);
			RunStarts();
		}

		// One frame: Time, pending Starts, Update on enabled behaviours of active objects,
		// coroutines, end-of-frame coroutines; then the keys pressed for this frame are released.
		public static void Frame(float deltaTime)
		{
			if (!loaded)
				Load();
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);

			frameCount++;
			time += deltaTime;
			Time.Set(deltaTime, time);
			Input.BeginFrame();

			RunStarts();
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				MethodInfo update = Method(b.GetType(), "Update");
				if (update == null && b.started)
					continue;
				if (b.destroyed || !b.awoken || !b.enabled || !b.owner.IsLive)
					continue;
				if (!b.started)
				{
					b.started = true;
					Call(b, "Start");
					if (b.destroyed || !b.enabled || !b.owner.IsLive)
						continue;
				}
				if (update != null)
					Call(b, "Update");
			}

			RunCoroutines(false);
			RunCoroutines(true);
			Input.EndFrame();
		}

		// Input.GetKeyDown and GetKeyUp answer true for the key during the next Frame.
		public static void PressKey(KeyCode key)
		{
			Input.Press(key);
		}

		// The first scene object of that name that is active in the hierarchy (creation order), or null.
		public static GameObject Find(string name)
		{
			foreach (GameObject go in objects)
				if (go.name == name && go.IsLive)
					return go;
			return null;
		}

		// Selects the object and, if it is active in the scene and has an enabled Button,
		// invokes its onClick. Returns whether it did.
		public static bool Click(GameObject go)
		{
			EventSystem.current.currentSelectedGameObject = go;
			if (go == null || !go.IsLive)
				return false;
			Button button = go.GetComponent<Button>();
			if (button == null || !button.enabled)
				return false;
			button.onClick.Invoke();
			return true;
		}

		// Marks a root object (with its children) as a prefab: kept out of the scene, so it gets
		// no Awake/Start/Update, is not found or listed, and keeps its activeSelf for its clones.
		public static GameObject MakePrefab(GameObject go)
		{
			if (go.transform.parent != null)
				throw new InvalidOperationException("A prefab must be a root object: " + go.name);
			go.isPrefab = true;
			return go;
		}

		// The scene's root objects (prefabs left out), active or not, in creation order.
		public static GameObject[] Roots()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in objects)
				if (go.InScene && go.transformValue.parentValue == null)
					roots.Add(go);
			return roots.ToArray();
		}

		internal static void RegisterObject(GameObject go)
		{
			objects.Add(go);
		}

		// A fresh clone from Instantiate: known to the loop in hierarchy order, and awoken at
		// once if it is active in the scene.
		internal static void RegisterClone(GameObject root)
		{
			RegisterTree(root);
			Activated(root);
		}

		private static void RegisterTree(GameObject go)
		{
			objects.Add(go);
			foreach (Component c in go.components)
				if (c is MonoBehaviour)
					behaviours.Add((MonoBehaviour)c);
			foreach (Transform child in go.transformValue.children)
				RegisterTree(child.owner);
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null)
				return;
			behaviours.Add(b);
			if (loaded && b.owner.IsLive)
				Awake(b);
		}

		// After the scene is loaded, behaviours under go that are now active in the scene for the
		// first time get Awake (Start comes before their first Update).
		internal static void Activated(GameObject go)
		{
			if (loaded && go.IsLive)
				AwakeTree(go);
		}

		private static void AwakeTree(GameObject go)
		{
			if (go.destroyed || !go.activeSelfValue)
				return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.awoken && !b.destroyed)
					Awake(b);
			}
			foreach (Transform child in go.transformValue.children.ToArray())
				AwakeTree(child.owner);
		}

		// Coroutines of objects no longer active in the scene stop, as the engine stops them on deactivation.
		internal static void StopInactiveCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner.destroyed || !c.owner.owner.IsLive)
					Stop(c);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				throw new ArgumentNullException("routine");
			if (owner.destroyed || !owner.owner.IsLive)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (ReferenceEquals(c.owner, owner) && ReferenceEquals(c.routine, routine))
					Stop(c);
		}

		private static void Stop(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
		}

		// Runs the coroutine to its next yield and notes what it waits for.
		private static void Step(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch
			{
				Stop(c);
				throw;
			}
			if (!more)
			{
				Stop(c);
				return;
			}
			if (c.done)
				return;
			object wait = c.routine.Current;
			c.yieldFrame = frameCount;
			WaitForSeconds seconds = wait as WaitForSeconds;
			if (seconds != null)
				c.resumeTime = time + seconds.seconds;
			if (wait is IEnumerator)
				wait = StartCoroutine(c.owner, (IEnumerator)wait);
			c.waitingFor = wait;
		}

		private static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done)
					continue;
				if (c.owner.destroyed || !c.owner.owner.IsLive)
				{
					Stop(c);
					continue;
				}
				if (CanResume(c, endOfFrame))
					Step(c);
			}
		}

		private static bool CanResume(Coroutine c, bool endOfFrame)
		{
			object wait = c.waitingFor;
			if (wait is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame)
				return false;
			if (wait is Coroutine)
				return ((Coroutine)wait).done;
			if (frameCount <= c.yieldFrame)
				return false;
			if (wait is WaitForSeconds)
				return time + 1e-6 >= c.resumeTime;
			return true;
		}

		private static void RunStarts()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.destroyed || !b.awoken || b.started || !b.enabled || !b.owner.IsLive)
					continue;
				b.started = true;
				Call(b, "Start");
			}
		}

		private static void Awake(MonoBehaviour b)
		{
			b.awoken = true;
			Call(b, "Awake");
		}

		// Calls a parameterless lifecycle method of any access level, declared on the class or a
		// base; a Start that returns IEnumerator runs as a coroutine. Exceptions pass through.
		private static void Call(MonoBehaviour b, string name)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m == null)
				return;
			object result = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
			IEnumerator routine = result as IEnumerator;
			if (routine != null)
				StartCoroutine(b, routine);
		}

		private static MethodInfo Method(Type type, string name)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name), out found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (found != null)
					break;
			}
			methods[(type, name)] = found;
			return found;
		}
	}
}
