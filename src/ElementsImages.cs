/*
 * Shows an exercise's images one after another on a timer. Activate picks the image set, resets
 * the timer and enables the component. Update then reveals each image in turn and hides the one
 * before it. It disables itself after the last image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ElementsImages : CService<ElementsImages> {

	[System.Serializable]
	public class ExerciseImages{
		public string ExerciseId;
		public Image[] Images;
	}

	public List<ExerciseImages> Images;

	private Image[] currentImages;
	private int index;
	private float[] showingTimes;
	private float timer;

	AudioController audioController;

	protected override void Awake () {
		base.Awake ();

		ServeClients (this);

		// While disabled, Update does not run, so nothing advances until Activate enables the
		// component.
		this.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		// The timer is never reset between images, so each showing time is measured from
		// activation, not from the previous image. With times {1, 3}, image 0 appears after 1 s.
		// After 3 s, image 0 hides and image 1 appears, and because it is the last image the
		// component disables itself.
		timer += Time.deltaTime;
		if (timer > showingTimes [index]) {
			if (index > 0) {
				currentImages [index - 1].gameObject.SetActive (false);
			}
			currentImages [index].gameObject.SetActive (true);
			if (index < currentImages.Length - 1) {
				index++;
			} else {
				this.enabled = false;
			}
		}
	}

	/// <summary>
	/// Every image of every set is hidden first. The set whose id matches is kept, and a later
	/// match overrides an earlier one. If nothing matches, the previous set stays selected.
	/// showingTimes needs at least as many entries as the chosen set has images.
	/// </summary>
	public void Activate(string exerciseId, float[] showingTimes){
		index = 0;
		this.showingTimes = showingTimes;
		timer = 0;

		foreach (ExerciseImages exImg in Images) {
			foreach(Image img in exImg.Images){
				img.gameObject.SetActive (false);
			}
			if (exImg.ExerciseId.Equals (exerciseId)) {
				currentImages = exImg.Images;
			}
		}

		this.gameObject.SetActive (true);
		this.enabled = true;
	}
}
