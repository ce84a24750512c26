/*
 * Base for screens shown and hidden by enabling the Canvas found on the same object in Awake.
 */
using UnityEngine;

public abstract class UIScreen : MonoBehaviour {

	public Canvas canvas { get; protected set; }

	private void Awake(){
		canvas = GetComponent<Canvas> ();
	}

	public virtual void ShowScreen (bool show){
		canvas.enabled = show;
	}

	public virtual void SetText (string[] texts){
	}
}
