/*
 * Base class for button behaviors. Awake attaches the subclass's OnClick to the Button on the same
 * object, and removes the component if there is no Button.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class UIButton : MonoBehaviour {

	[HideInInspector]
	public Button button;


	private void Awake(){
		
		button = GetComponent<Button> ();
		if (!button) {
			Destroy (this);
		} else {
			button.onClick.AddListener (() => OnClick ());
		}
	}

	protected abstract void OnClick ();
}
