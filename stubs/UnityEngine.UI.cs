// A plain stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events) and its event
// system (UnityEngine.EventSystems): the members that src/ calls, holding their values; nothing is
// drawn and no input is routed, so the host calls onClick.Invoke, OnDrag or OnPointerClick itself.
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction ();

	public class UnityEvent {
		List<UnityAction> calls = new List<UnityAction> ();
		public void AddListener (UnityAction call) { calls.Add (call); }
		public void Invoke () { foreach (var call in calls.ToArray ()) call (); }
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Sprite overrideSprite;
	}

	public class Button : Behaviour {
		public bool interactable = true;
		public Events.UnityEvent onClick = new Events.UnityEvent ();
	}
}

namespace UnityEngine.EventSystems {
	public interface IEventSystemHandler { }

	public interface IDragHandler : IEventSystemHandler {
		void OnDrag (PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler {
		void OnPointerClick (PointerEventData eventData);
	}

	public class PointerEventData {
		public Vector2 delta;
		public PointerEventData (EventSystem eventSystem) { }
	}

	public class EventSystem : MonoBehaviour { }
}
