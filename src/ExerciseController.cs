/*
 * Runs the exercise sequence. LaunchExercise looks up the current language's ExerciseData and
 * LoadExercise resets every module. It then plays the big title audio and starts a type-specific
 * coroutine that waits out the title's length before showing content. The end-of-animation event,
 * the audio volume and pause events, and the read-text and tongue-twister change events steer what
 * happens next. The continuous-flow flag chooses between auto-advancing and offering the repeat
 * screen. Group and exercise ids are two-digit strings, kept as ints between launches so they can
 * be stepped.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ExerciseController : CService<ExerciseController>, IClient<AudioController>, IClient<ScreenServer> , IClient<ElementsReadText>,
	IClient<ElementsTongueTwister>, IClient<TongueTwisterCircles>, IClient<AnnaController>,
	IClient<CameraController>, IClient<ElementsImages>{

	public bool ContinuousFlow;
	public Button SkipButton;

	public System.Action<bool> OnShowRepeatScreen;

	/// <summary>
	/// Both values are formatted back with "00". Group 3, exercise 9 steps to "03" and "10".
	/// </summary>
	private int lastGroup = 0;
	private int lastExercise = 0;

	private ExerciseTransitionScreen exerciseTransitionScreen;
	private LanguageServer langServer;
	private ScreenServer screenServer;
	private AnnaController annaController;
	private CameraController cameraController;
	private AudioController audioController;

	private ExerciseData lastData;
	private ElementsImages elementsImages;
	private ElementsReadText elementsReadText;
	private ElementsTongueTwister elementsTongueTwister;
	private TongueTwisterCircles tongueTwisterCircles;
	/// <summary>
	/// Set by OnExitApplication. The next OnEndAnimation then quits instead of advancing.
	/// </summary>
	private bool isClosing;

	/// <summary>
	/// Exercise data is loaded before any module is served, because LaunchExercise queries it. The
	/// OnExitExercise unbinding only matters if a ScreenServer was stored before Start.
	/// </summary>
	void Start () {
		langServer = LanguageServer.Instance;
		langServer.LoadExercisesData ();

		// Unbind if exist
		if (screenServer != null) {
			screenServer.OnExitExercise -= OnExitExercise;
		}

		// Add modules
		AudioController.AddClient(this);
		ScreenServer.AddClient(this);
		AnnaController.AddClient(this);
		CameraController.AddClient(this);
		ElementsImages.AddClient(this);
		ElementsReadText.AddClient(this);
		ElementsTongueTwister.AddClient(this);
		TongueTwisterCircles.AddClient(this);

		// Serve modules
		ServeClients(this);
	}

	protected override void OnDestroy()
	{
		if(screenServer != null)
		{
			screenServer.OnExitExercise -= OnExitExercise;
			screenServer.OnExitApplication -= OnExitApplication;
		}

		AudioController.RemoveClient(this);
		ScreenServer.RemoveClient(this);

		if(annaController != null)
			annaController.OnEndAnimation -= OnEndAnimation;
		AnnaController.RemoveClient(this);
		CameraController.RemoveClient(this);

		if(elementsReadText != null)
			elementsReadText.OnReadChanged -= OnReadElementsChanged;
		ElementsImages.RemoveClient(this);
		ElementsReadText.RemoveClient(this);

		if(elementsTongueTwister != null)
			elementsTongueTwister.OnTongueTwisterChanged -= OnTongueTwisterElementsChanged;
		ElementsTongueTwister.RemoveClient(this);
		TongueTwisterCircles.RemoveClient(this);

		base.OnDestroy ();
	}

	/// <summary>
	/// Reached from AnnaController's end event, from the exit button, and from the Invoke scheduled
	/// by ShowImages. Default and Images exercises go to the next exercise after 2 s in continuous
	/// flow, and otherwise to the repeat screen after 1.5 s. An End exercise stops audio and closes
	/// the exercise screen.
	/// </summary>
	private void OnEndAnimation()
	{
		if(isClosing)
		{
			Debug.Log ("Saliendo de la aplicación...");
			Application.Quit();
		}
		else if(lastData != null)
		{
			if (lastData.Type == ExerciseType.Default || lastData.Type == ExerciseType.Images) {
				if (ContinuousFlow) {
					Invoke ("LaunchNextExercise", 2);
				} else {
					Invoke ("ShowRepeatScreen", 1.5f);
				}
			} else if (lastData.Type == ExerciseType.End) {
				audioController.StopAudio ();
				screenServer.ShowExerciseScreen (false);
			}
		}
		else
		{
			audioController.StopAudio ();
		}
	}

	private void ShowRepeatScreen(){
		if (OnShowRepeatScreen != null) {
			OnShowRepeatScreen.Invoke (true);
		}
	}

	/// <summary>
	/// CancelInvoke drops any pending LaunchNextExercise or ShowRepeatScreen from the previous
	/// exercise so it can't fire over this one. Ids must parse as integers. If the exercise is
	/// missing, the fallback uses the previously stored group, not groupId. With lastGroup 2 and
	/// "05" missing, group "03" is launched at its default exercise "01". When no next group
	/// exists, the exercise screen closes.
	/// </summary>
	public void LaunchExercise(string groupId, string exerciseId = "01") {
		CancelInvoke ();
		audioController.StopAudio ();

		if (OnShowRepeatScreen != null) {
			OnShowRepeatScreen.Invoke (false);
		}

		lastData = langServer.GetExerciseData (groupId, exerciseId);
		if(lastData != null)
		{
			// Modifico textos
			exerciseTransitionScreen.SetText (lastData.BigTitle);
			screenServer.SetExerciseScreenText (langServer.GetGroupTitle(groupId), lastData.Title);
	
			LoadExercise ();

			lastGroup = int.Parse (groupId);
			lastExercise = int.Parse (exerciseId);
		}
		else if (langServer.GetExercisesData ((lastGroup+1).ToString("00")) != null) {
			LaunchExercise ((lastGroup+1).ToString("00"));
		}
		else{
			annaController.DeactivateExtraObjects();
			if (!ContinuousFlow) {
				screenServer.ShowExerciseScreen (false);
			} else {
				audioController.StopAudio ();
				screenServer.ShowExerciseScreen (false);
			}
		}
	}

	/// <summary>
	/// Replays lastData without a new lookup, so a successful launch must have happened first.
	/// </summary>
	public void RelaunchExercise(){
		audioController.StopAudio ();
		LoadExercise ();
	}

	/// <summary>
	/// Moving past a group's last exercise falls into LaunchExercise's next-group fallback.
	/// </summary>
	public void LaunchNextExercise(){
		string groupId = (lastGroup).ToString ("00");
		string exerciseId = (lastExercise+1).ToString ("00");
		LaunchExercise (groupId, exerciseId);
	}

	/// <summary>
	/// From exercise 1 this steps to the previous group's last exercise. It uses the group's
	/// exercise count as that id, which assumes the ids run "01" to "NN" without gaps. From group
	/// 3, exercise 1, with seven exercises in group 2, it launches "02"/"07". With no previous
	/// group, the exercise screen closes instead.
	/// </summary>
	public void LaunchPreviousExercise(){
		string groupId = (lastGroup).ToString ("00");
		string exerciseId;
		if (lastExercise > 1) {
			exerciseId = (lastExercise - 1).ToString ("00");
		} else {
			// Guardo ejercicios del anterior grupo
			ExerciseGroupData prevGroup = langServer.GetExercisesData ((lastGroup-1).ToString("00"));
			if(prevGroup != null)
			{
				groupId = (lastGroup-1).ToString("00");
				exerciseId = prevGroup.ExerciseList.Count.ToString("00");
			}
			else{
				audioController.StopAudio ();
				screenServer.ShowExerciseScreen (false);
				return;
			}
		}
		LaunchExercise (groupId, exerciseId);
	}

	/// <summary>
	/// StopAllCoroutines stops a previous exercise's delayed Show coroutine so it can't reveal
	/// stale content. Every module is hidden first. Each Show coroutine then waits the title
	/// audio's returned length before hiding the transition screen.
	/// </summary>
	private void LoadExercise(){
		audioController.ReleaseMemory ();
		StopAllCoroutines ();

		screenServer.ShowExerciseTransitionScreen (true);
		elementsReadText.gameObject.SetActive (false);
		elementsTongueTwister.gameObject.SetActive (false);
		tongueTwisterCircles.gameObject.SetActive (false);
		elementsImages.gameObject.SetActive (false);
		annaController.gameObject.SetActive (false);
		annaController.DeactivateExtraObjects ();

		audioController.EnableAudioButton (true);

		// Establece el audio de título grande del ejercicio
		float titleLength = audioController.SetAndPlayExerciseTitle (lastData.BigTitleAudioName);

		switch(lastData.Type)
		{
		// "anim_trigger" is required, since the dictionary indexer throws on a missing key. The
		// prop flags act only when their value is exactly "on".
		case ExerciseType.Default:
			StartCoroutine(cameraController.SetAnimation (lastData.Data ["anim_trigger"]));
			StartCoroutine (annaController.SetAnimation (lastData.Data ["anim_trigger"]));

			if (lastData.Data.ContainsKey("cork_stopper") && lastData.Data["cork_stopper"].Equals ("on")) {
				StartCoroutine (annaController.SetCork ());
			}

			if (lastData.Data.ContainsKey("fragance") && lastData.Data["fragance"].Equals ("on")) {
				StartCoroutine (annaController.SetFragance ());
			}

			if (lastData.Data.ContainsKey("spine") && lastData.Data["spine"].Equals ("on")) {
				StartCoroutine (annaController.SetSpine ());
			}

			if(lastData.Data.ContainsKey("anim_lectern")) {
				StartCoroutine (annaController.SetLectern (lastData.Data ["anim_lectern"]));
			}

			StartCoroutine (ShowAnimation (titleLength));
			break;

		case ExerciseType.Text:
			StartCoroutine(cameraController.SetAnimation (lastData.Data ["anim_trigger"]));
			// At volume 0.1 or below, Anna starts in the idle animation instead of talking. The
			// same threshold is used in OnReadElementsChanged and OnChangedAudioVolume.
			if (audioController.GetVolume () > 0.1f) {
				StartCoroutine (annaController.SetAnimation (lastData.Data ["anim_trigger"]));
			} else {
				StartCoroutine (annaController.SetAnimation (lastData.Data ["anim_trigger_idle"]));
			}
			StartCoroutine (ShowReadText (titleLength));
			break;

		case ExerciseType.TongueTwister:
			annaController.gameObject.SetActive (false);
			cameraController.SetTongueTwister ();
			StartCoroutine (ShowTongueTwister (titleLength));
			break;

		case ExerciseType.Images:
			StartCoroutine (ShowImages (titleLength));
			break;
		}
	}

	/// <summary>
	/// Props are switched on before Anna is reactivated. Launching her animation and the camera
	/// waits for the end of that frame.
	/// </summary>
	IEnumerator ShowAnimation(float delay){
		yield return new WaitForSeconds (delay);
		screenServer.ShowExerciseTransitionScreen (false);
		if (lastData.Data.ContainsKey("chair") && lastData.Data["chair"].Equals ("on")) {
			annaController.Chair.SetActive (true);
		}
		if (lastData.Data.ContainsKey("cork_stopper") && lastData.Data["cork_stopper"].Equals ("on")) {
			annaController.ActivateCork ();
		}
		if (lastData.Data.ContainsKey("fragance") && lastData.Data["fragance"].Equals ("on")) {
			annaController.ActivateFragance ();
		}
		if (lastData.Data.ContainsKey("spine") && lastData.Data["spine"].Equals ("on")) {
			annaController.ActivateSpine ();
		}
		if (lastData.Data.ContainsKey("anim_lectern")) {
			annaController.ActivateLectern ();
			annaController.Glasses.SetActive (true);
		}
		annaController.gameObject.SetActive (true);
		yield return new WaitForEndOfFrame ();
		annaController.LaunchAnimation ();
		cameraController.StartAnimation ();
		if (lastData.Data.ContainsKey ("audio")) {
			audioController.SetAndPlayExerciseMain (lastData.Data ["audio"]);
		}
	}

	IEnumerator ShowReadText(float delay){
		yield return new WaitForSeconds (delay);
		screenServer.ShowExerciseTransitionScreen (false);

		// Establezco textos
		int count = 1;
		// Counts consecutive keys "audio1", "audio2" and so on, stopping at the first gap. With
		// audio1, audio2 and audio4, count ends at 3 and two files are used. With none, the list
		// is empty.
		while (lastData.Data.ContainsKey("audio"+(count)))
			count++;
		string[] fileNames = new string[count-1];
		for (int i = 0; i < fileNames.Length; i++) {
			fileNames [i] = lastData.Data ["audio" + (i + 1)];
		}
		annaController.Lectern.SetActive (true);

		audioController.SetExerciseAudioList (fileNames);
		annaController.Glasses.SetActive (true);
		annaController.Lectern.SetActive (true);
		annaController.LaunchAnimation ();
		cameraController.StartAnimation ();

		elementsReadText.SetText (lastData.Data ["text1"]);
		elementsReadText.gameObject.SetActive (true);

		float audioLength = audioController.PlayExerciseAudioIndex (0);
		// Returns Anna to idle once the first clip's length has passed.
		Invoke ("OnEndAudioText", audioLength);
	}

	/// <summary>
	/// index is zero-based while the data keys are one-based, so index 2 shows "text3" and plays
	/// clip 2. The talking animation and idle timer restart only when the volume is audible.
	/// </summary>
	public void OnReadElementsChanged(int index){
		elementsReadText.SetText (lastData.Data ["text" + (index+1)]);

		float audioLength = audioController.PlayExerciseAudioIndex (index);
		if (audioController.GetVolume () > 0.1f) {
			CancelInvoke ("OnEndAudioText");
			annaController.LaunchAnimation (lastData.Data ["anim_trigger"]);
			Invoke ("OnEndAudioText", audioLength);
		}
	}

	/// <summary>
	/// "images_count" and each "showing_time1".."showing_timeN" must exist and parse; float.Parse
	/// follows the current culture's number format. Without "audio", OnEndAnimation is invoked
	/// right away with a delay of 0.
	/// </summary>
	IEnumerator ShowImages(float delay){
		yield return new WaitForSeconds (delay);
		screenServer.ShowExerciseTransitionScreen (false);

		// Establezo tiempos y desactivo imágenes
		int count = int.Parse (lastData.Data ["images_count"]);
		float[] showingTimes = new float[count];
		for (int i = 0; i < count; i++) {
			showingTimes [i] = float.Parse (lastData.Data ["showing_time" + (i+1)]);
		}

		elementsImages.Activate (lastData.Data ["exercise_id"], showingTimes);

		// Audio
		float audioLength = 0;
		if (lastData.Data.ContainsKey ("audio")) {
			audioLength = audioController.SetAndPlayExerciseMain (lastData.Data ["audio"]);
		}

		Invoke ("OnEndAnimation", audioLength);
	}

	IEnumerator ShowTongueTwister(float delay){
		yield return new WaitForSeconds (delay);

		screenServer.ShowExerciseTransitionScreen (false);

		int count = 1;
		while (lastData.Data.ContainsKey("audio"+(count)))
			count++;
		string[] fileNames = new string[count-1];
		for (int i = 0; i < fileNames.Length; i++) {
			fileNames [i] = lastData.Data ["audio" + (i + 1)];
		}

		audioController.SetExerciseAudioList (fileNames);
		elementsTongueTwister.SetText (lastData.Data["text1"]);
		elementsTongueTwister.gameObject.SetActive (true);
		// Starts at text 1, speed 1, which is timing slot 0. Speed keys take the form
		// "velocity{text}x{speed}".
		tongueTwisterCircles.StartTiming (0, float.Parse (lastData.Data ["velocity1x1"]));
		tongueTwisterCircles.gameObject.SetActive (true);
		audioController.PlayExerciseAudioIndex (0);
	}

	/// <summary>
	/// Here index is one-based. With index 2 and velIndex 3, "text2" and "velocity2x3" are used and
	/// timing slot 2 starts. Only speed 1 plays that text's clip (index-1) and keeps the audio
	/// button enabled.
	/// </summary>
	public void OnTongueTwisterElementsChanged(int index, int velIndex){
		audioController.StopAudio ();
		elementsTongueTwister.SetText (lastData.Data ["text" + (index)]);
		tongueTwisterCircles.StartTiming (velIndex-1, float.Parse (lastData.Data ["velocity" + (index) + "x" + (velIndex)]));

		if (velIndex == 1) {
			audioController.EnableAudioButton (true);
			audioController.PlayExerciseAudioIndex (index-1);
		} else {
			audioController.EnableAudioButton (false);
		}
	}

	public void SetExerciseTransitionScreen(ExerciseTransitionScreen screen){
		this.exerciseTransitionScreen = screen;
	}

	/// <summary>
	/// Shuts down the running exercise: pending invokes and coroutines are cancelled so no delayed
	/// step reopens content after leaving.
	/// </summary>
	private void OnExitExercise()
	{
		if (OnShowRepeatScreen != null) {
			OnShowRepeatScreen.Invoke (false);
		}
		audioController.StopAudio ();
		StopAllCoroutines ();
		CancelInvoke ();

		elementsReadText.gameObject.SetActive (false);
		elementsTongueTwister.gameObject.SetActive (false);
		tongueTwisterCircles.gameObject.SetActive (false);
		elementsImages.gameObject.SetActive (false);
		annaController.gameObject.SetActive (false);
		annaController.DeactivateExtraObjects ();
	}

	/// <summary>
	/// The skip button becomes an exit button whose click calls OnEndAnimation. Because isClosing
	/// is then true, that call, or Anna's own end event, quits the application. Each call adds
	/// another listener.
	/// </summary>
	public void OnExitApplication()
	{
		SkipButton.GetComponentInChildren<Text>().text = "Salir";
		SkipButton.gameObject.SetActive (true);
		SkipButton.onClick.AddListener(() => 
			{
				OnEndAnimation();
			});

		annaController.LaunchEndAnimation ();
		cameraController.LaunchEndAnimation ();
		audioController.PlayEnd ();

		isClosing = true;
	}

	private void OnEndAudioText(){
		annaController.LaunchAnimation (lastData.Data ["anim_trigger_idle"]);
	}

	/// <summary>
	/// Only applies to a text exercise while audio is playing. Dropping below 0.1 switches to idle
	/// and cancels the pending idle call. Raising the volume resumes talking and reschedules idle
	/// for the audio's remaining time.
	/// </summary>
	private void OnChangedAudioVolume(float volume){
		if (lastData != null && lastData.Type == ExerciseType.Text && audioController.IsPlaying()) {
			if (volume < 0.1f) {
				annaController.LaunchAnimation (lastData.Data ["anim_trigger_idle"]);
				CancelInvoke ("OnEndAudioText");
			} else {
				annaController.LaunchAnimation (lastData.Data ["anim_trigger"]);
				Invoke ("OnEndAudioText", audioController.GetRemainingAudioTime());
			}
		}
	}

	/// <summary>
	/// For image exercises, pausing disables ElementsImages so its timer stops advancing, and
	/// cancels the end callback. Resuming reschedules it for the audio's remaining time, keeping
	/// images and audio in step.
	/// </summary>
	private void OnChangedAudioPause(bool paused){
		if (lastData != null && lastData.Type == ExerciseType.Images) {
			if (paused) {
				elementsImages.enabled = false;
				CancelInvoke ("OnEndAnimation");
			} else {
				elementsImages.enabled = true;
				Invoke ("OnEndAnimation", audioController.GetRemainingAudioTime());
			}
		}
	}

	/// <summary>
	/// Subscribes to both screen events. OnDestroy unsubscribes them.
	/// </summary>
	public void Serve(ScreenServer service) {
		if(service != null)
		{
			screenServer = service;
			screenServer.OnExitExercise += OnExitExercise;
			screenServer.OnExitApplication += OnExitApplication;
		}
	}

	public void Serve(AnnaController service) {
		if(service != null)
		{
			annaController = service;
			annaController.OnEndAnimation += OnEndAnimation;
		}
	}

	public void Serve(ElementsImages service) {
		if(service != null)
		{
			elementsImages = service;
		}
	}

	/// <summary>
	/// The read-text module starts hidden until ShowReadText activates it.
	/// </summary>
	public void Serve(ElementsReadText service) {
		if(service != null)
		{
			elementsReadText = service;
			elementsReadText.OnReadChanged += OnReadElementsChanged;
			this.elementsReadText.gameObject.SetActive (false);
		}
	}

	public void Serve(ElementsTongueTwister service) {
		if(service != null)
		{
			elementsTongueTwister = service;
			elementsTongueTwister.OnTongueTwisterChanged+=OnTongueTwisterElementsChanged;
			elementsTongueTwister.gameObject.SetActive(false);
		}
	}

	public void Serve(TongueTwisterCircles service) {
		if(service != null)
		{
			tongueTwisterCircles = service;
			tongueTwisterCircles.gameObject.SetActive(false);
		}
	}

	public void Serve(CameraController service) {
		if(service != null)
			cameraController = service;
	}

	public void Serve(AudioController service) {
		if(service != null)
		{
			audioController = service;
			audioController.OnChangedVolume += OnChangedAudioVolume;
			audioController.OnChangedPause += OnChangedAudioPause;
		}
	}
}
