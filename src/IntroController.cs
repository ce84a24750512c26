using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the opening once its three services are served: the intro sound, then Anna's greeting
/// with the camera's, then the explication. The skip button stops the remaining steps.
/// </summary>
public class IntroController : MonoBehaviour, IClient<AudioController>, IClient<AnnaController>, IClient<CameraController> {

	public Button SkipButton;

	private AudioController audioController;
	private AnnaController annaController;
	private CameraController cameraController;

	void Start () {
		SkipButton.onClick.AddListener (() => OnSkip ());

		AudioController.AddClient (this);
		AnnaController.AddClient (this);
		CameraController.AddClient (this);
	}

	void OnDestroy(){
		AudioController.RemoveClient (this);
		AnnaController.RemoveClient (this);
		CameraController.RemoveClient (this);
	}

	IEnumerator PlayOpening(){
		yield return new WaitForSeconds (audioController.PlayIntro ());

		// Added after the other listeners, so the explication follows their reaction to the end.
		annaController.OnEndAnimation += OnEndGreeting;
		annaController.LaunchInitAnimation ();
		cameraController.LaunchInitAnimation ();
	}

	private void OnEndGreeting(){
		EndOpening ();
		audioController.PlayExplication ();
	}

	private void OnSkip(){
		StopAllCoroutines ();
		EndOpening ();
		annaController.AbortInitAnimation ();
	}

	private void EndOpening(){
		annaController.OnEndAnimation -= OnEndGreeting;
		SkipButton.onClick.RemoveAllListeners ();
		SkipButton.gameObject.SetActive (false);
	}

	private void StartWhenServed(){
		if (audioController != null && annaController != null && cameraController != null) {
			StartCoroutine (PlayOpening ());
		}
	}

	public void Serve(AudioController service) {
		audioController = service;
		StartWhenServed ();
	}

	public void Serve(AnnaController service) {
		annaController = service;
		StartWhenServed ();
	}

	public void Serve(CameraController service) {
		cameraController = service;
		StartWhenServed ();
	}
}
