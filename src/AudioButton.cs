/*
 * Shows an on/off sprite on a button and maps the state to volume 1 or 0. The first click switches
 * to off. Serve stores the audio controller, registers this button with it and pushes the current
 * state as a volume.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioButton : UIButton, IClient<AudioController> {
	
	public Sprite AudioOn;
	public Sprite AudioOff;

	private Image image;

	private AudioController audioController;

	private bool isAudioOn = true;

	void Start () {
		image = GetComponent<Image> ();
		image.sprite = AudioOn;

		AudioController.AddClient (this);
	}

	void OnDestroy(){
		AudioController.RemoveClient (this);
	}

	protected override void OnClick ()
	{
		isAudioOn = !isAudioOn;
		if (isAudioOn) {
			image.sprite = AudioOn;
			audioController.SetVolume (1);
		} else {
			image.sprite = AudioOff;
			audioController.SetVolume (0);
		}
	}
		
	/// <summary>
	/// The null check leaves any controller already stored in place. Pushing the volume here lets a
	/// controller that arrives after clicks start at the button's state.
	/// </summary>
	public void Serve(AudioController service) {
		if(service != null)
		{
			this.audioController = service;
			audioController.SetAudioButton (this);
			if (isAudioOn) {
				audioController.SetVolume (1);
			} else {
				audioController.SetVolume (0);
			}
		}
	}
}
