// Stand-in for the engine's UnityEngine.EventSystems: the current selection, and pointer events the host fires.
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	// Not on any object; Engine.Reset puts a fresh one in current.
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; } = new EventSystem();

		// The control the host last clicked (Engine.Click).
		public GameObject currentSelectedGameObject { get; set; }
	}

	// Pointer events, in a plain shape: the scene adds listeners, the host invokes them for its
	// press, release and slide commands.
	public class EventTrigger : MonoBehaviour
	{
		public UnityEvent onPointerDown = new UnityEvent();
		public UnityEvent onPointerUp = new UnityEvent();
		public UnityEvent onDrag = new UnityEvent();
	}
}
