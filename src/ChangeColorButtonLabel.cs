/*
 * Colors a child Text label while the pointer holds it down. The label goes back to the idle color
 * on release or when the pointer leaves. It returns to the pressed color if the pointer comes back
 * while still held.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ChangeColorButtonLabel : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler {

	public Color IdleColor;
	public Color PressedColor;

	[SerializeField]
	private Text labelText;

	private bool pressed = false;

	public void OnPointerDown (PointerEventData eventData)
	{
		labelText.color = PressedColor;
		pressed = true;
	}
		
	public void OnPointerUp(PointerEventData eventData)
	{
		labelText.color = IdleColor;
		pressed = false;
	}
		
	/// <summary>
	/// Only the color changes here. The pressed flag stays set, so re-entering before release
	/// restores the pressed color.
	/// </summary>
	public void OnPointerExit (PointerEventData eventData)
	{
		labelText.color = IdleColor;
	}
		
	public void OnPointerEnter (PointerEventData eventData)
	{
		if (pressed) {
			labelText.color = PressedColor;
		}
	}

	/// <summary>
	/// A label set in the Inspector wins. If there is none, the first child Text is used, and with
	/// no Text at all the component removes itself.
	/// </summary>
	void Start () {
		if (labelText == null) {
			this.labelText = GetComponentInChildren<Text> ();
			if (labelText == null) {
				Destroy (this);
				return;
			}
		}

		labelText.color = IdleColor;
	}
}
