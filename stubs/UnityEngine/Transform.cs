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
			set
			{
				if (ReferenceEquals(value, parentValue))
					return;
				for (Transform t = value; t != null; t = t.parentValue)
					if (ReferenceEquals(t, this))
						throw new InvalidOperationException("Cannot make " + name + " a child of itself or of its own child.");
				if (parentValue != null)
					parentValue.children.Remove(this);
				parentValue = value;
				if (value != null)
					value.children.Add(this);
				Engine.Activated(owner);
				Engine.StopInactiveCoroutines();
			}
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
