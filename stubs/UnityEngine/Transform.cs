// Stand-in for the engine's UnityEngine.Transform and RectTransform: stored position and rotation, parent and children.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// Position and rotation are plain stored values: moving a parent does not move its children.
	public class Transform : Component, IEnumerable
	{
		internal Transform parentValue;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position { get; set; }

		public Quaternion rotation { get; set; } = Quaternion.identity;

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		// Setting the parent moves the object (and its children) in the hierarchy.
		public Transform parent
		{
			get { return parentValue; }
			set { SetParent(value); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentValue != null)
					t = t.parentValue;
				return t;
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetParent(Transform newParent)
		{
			SetParent(newParent, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (ReferenceEquals(newParent, parentValue))
				return;
			for (Transform t = newParent; t != null; t = t.parentValue)
				if (ReferenceEquals(t, this))
					throw new InvalidOperationException("Cannot make " + name + " a child of itself or of its own child.");
			if (parentValue != null)
				parentValue.children.Remove(this);
			parentValue = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			Engine.Activated(owner);
			Engine.StopInactiveCoroutines();
		}

		public bool IsChildOf(Transform other)
		{
			for (Transform t = this; t != null; t = t.parentValue)
				if (ReferenceEquals(t, other))
					return true;
			return false;
		}

		// The direct children, as foreach (Transform child in transform) walks them.
		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(children).GetEnumerator();
		}

		internal override void ResetForClone()
		{
			parentValue = null;
			children = new List<Transform>();
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
	}
}
