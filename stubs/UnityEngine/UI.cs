// Stand-in for the Unity engine: the UI components, events and pointer handlers that the scripts use.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		protected virtual void Start() { }
		protected virtual void OnDestroy() { }

		internal override void OnEnabledChanged() => Engine.Log(gameObject.name + (enabled ? " shown" : " hidden"));
	}

	public class Text : Graphic
	{
		private string content = "";
		private Color textColor = Color.white;

		public string text
		{
			get => content;
			set
			{
				// Unlike Unity's Text, a changed string also writes a log line with the object's
				// name and the new text. The colour, sprite and interactable setters below log
				// their changes the same way, and the tests match those lines.
				if (content != value)
					Engine.Log(gameObject.name + " text \"" + value + "\"");
				content = value;
			}
		}

		public Color color
		{
			get => textColor;
			set
			{
				if (!textColor.Equals(value))
					Engine.Log(gameObject.name + " colour " + value);
				textColor = value;
			}
		}

		internal override string Describe() => enabled ? "text \"" + content + "\"" : null;
	}

	public class Image : Graphic
	{
		private Sprite current;

		public Sprite sprite
		{
			get => current;
			set
			{
				if (current != value)
					Engine.Log(gameObject.name + " sprite " + value?.name);
				current = value;
			}
		}

		internal override string Describe() => enabled ? "image " + current?.name : null;
	}

	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent { }

		private bool isInteractable = true;

		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

		public bool interactable
		{
			get => isInteractable;
			set
			{
				if (isInteractable != value)
					Engine.Log(gameObject.name + (value ? " interactable" : " not interactable"));
				isInteractable = value;
			}
		}

		internal override string Describe() => isInteractable ? "button" : "button not interactable";
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) => listeners.Add(call);
		public void RemoveAllListeners() => listeners.Clear();

		public void Invoke()
		{
			foreach (var listener in listeners.ToArray())
				listener();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
}
