// Stand-in for the engine's UnityEngine.UI controls (Text, Image, Button, Slider, ScrollRect): they keep their values and raise their events; nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public struct SpriteState
	{
		public Sprite pressedSprite;
	}

	public class Selectable : MonoBehaviour
	{
		public SpriteState spriteState { get; set; }
	}

	// The host's Engine.Click invokes onClick.
	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	// value stays within minValue..maxValue.
	public class Slider : Selectable
	{
		private float minValueField = 0f;
		private float maxValueField = 1f;
		private float valueField = 0f;

		public float minValue
		{
			get { return minValueField; }
			set
			{
				minValueField = value;
				this.value = valueField;
			}
		}

		public float maxValue
		{
			get { return maxValueField; }
			set
			{
				maxValueField = value;
				this.value = valueField;
			}
		}

		public float value
		{
			get { return valueField; }
			set { valueField = Mathf.Clamp(value, minValueField, maxValueField); }
		}
	}

	public class ScrollRect : MonoBehaviour
	{
		public float horizontalNormalizedPosition { get; set; }
	}
}
