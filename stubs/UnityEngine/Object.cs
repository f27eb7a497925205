// Stand-in for the engine's UnityEngine.Object: a name, null-equality once destroyed, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string objectName = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// As in the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		// The same object, or null once this one is destroyed; two destroyed objects stay apart,
		// so List.Remove of a destroyed object removes that one.
		public override bool Equals(object other)
		{
			if (other == null)
				return destroyed;
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)CloneObject(original, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)CloneObject(original, position, rotation);
		}

		// Takes a game object (with its children) out of the hierarchy at once, or removes a
		// component from its object. Destroyed objects compare equal to null.
		public static void Destroy(Object obj)
		{
			if (IsNull(obj))
				return;
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			// Unlike Unity, which waits until after the current Update loop to destroy an object,
			// this stub destroys it before Destroy returns, so a check against null right after
			// the call already sees null.
			if (go != null)
				go.DestroyHierarchy();
			else if (component is Transform)
				Debug.LogError("Can't destroy the Transform of " + component.name + "; destroy the game object instead.");
			else if (component != null)
				component.gameObject.RemoveComponent(component);
			else
				obj.destroyed = true;
		}

		private static Object CloneObject(Object original, Vector3? position, Quaternion? rotation)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");

			GameObject go = original as GameObject;
			Component component = original as Component;
			if (go == null && component == null)
			{
				// Here the copy is a shallow MemberwiseClone, so reference fields such as lists
				// stay shared with the original. Unity instead gives the copy its own serialized
				// field data.
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			if (go == null)
				go = component.gameObject;

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> cloned = new List<Component>();
			GameObject clone = CloneHierarchy(go, map, cloned);
			clone.name = go.name + "(Clone)";
			foreach (Component c in cloned)
				CopyFields(c, map);
			if (position.HasValue)
				clone.transform.position = position.Value;
			if (rotation.HasValue)
				clone.transform.rotation = rotation.Value;

			Engine.RegisterClone(clone);
			if (component != null)
				return (Object)map[component];
			return clone;
		}

		// Clones the object and its children, keeping each one's activeSelf; the clone's
		// components are shallow copies whose gameObject points at the clone.
		private static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map, List<Component> cloned)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.activeSelfValue = source.activeSelfValue;
			map[source] = copy;
			foreach (Component c in source.components)
			{
				// MemberwiseClone copies every field, including private and [NonSerialized] ones.
				// Unity's clone carries over only serialized fields, so its other fields start
				// from their initialisers.
				Component cc = (Component)c.MemberwiseClone();
				cc.destroyed = false;
				cc.owner = copy;
				cc.ResetForClone();
				copy.components.Add(cc);
				map[c] = cc;
				cloned.Add(cc);
			}
			copy.transformValue = (Transform)map[source.transformValue];
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CloneHierarchy(child.gameObject, map, cloned);
				childCopy.transformValue.parentValue = copy.transformValue;
				copy.transformValue.children.Add(childCopy.transformValue);
			}
			return copy;
		}

		// Gives the clone its own lists, events and serializable objects, and points references
		// to objects inside the cloned hierarchy at their clones, as the engine does.
		private static void CopyFields(object target, Dictionary<object, object> map)
		{
			for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform))
					continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string))
						continue;
					f.SetValue(target, CopyValue(f.GetValue(target), map));
				}
			}
		}

		private static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value is Delegate || value.GetType().IsValueType)
				return value;
			object known;
			if (map.TryGetValue(value, out known))
				return known;
			if (value is Object)
				return value;

			Type type = value.GetType();
			if (value is UnityEngine.Events.UnityEventBase)
			{
				object copy = ((UnityEngine.Events.UnityEventBase)value).Copy();
				map[value] = copy;
				return copy;
			}
			if (value is Array)
			{
				Array source = (Array)value;
				Array copy = (Array)source.Clone();
				map[value] = copy;
				if (source.Rank == 1)
					for (int i = 0; i < copy.Length; i++)
						copy.SetValue(CopyValue(source.GetValue(i), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList source = (IList)value;
				IList copy = (IList)Activator.CreateInstance(type);
				map[value] = copy;
				foreach (object item in source)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary source = (IDictionary)value;
				IDictionary copy = (IDictionary)Activator.CreateInstance(type);
				map[value] = copy;
				foreach (DictionaryEntry entry in source)
					copy[entry.Key] = CopyValue(entry.Value, map);
				return copy;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
				map[value] = copy;
				CopyFields(copy, map);
				return copy;
			}
			return value;
		}
	}
}
