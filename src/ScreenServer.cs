/*
 * Switches which UIScreen is visible by hiding the current one and showing the next, tracking
 * current and previous screens so the exercise list can toggle back to whatever it covered.
 * Screens arrive through the setters, and SetMainScreen also makes the main screen current, so it
 * must run before any method that hides currentScreen. At start the display is kept awake and the
 * object registers as a client of AnnaController; when that controller's end-of-animation event
 * fires, the main screen appears and the subscription is dropped. Escape returns to the main
 * screen from any other screen, shows the end screen when already on main, and quits on the next
 * press.
 */
using System;

using UnityEngine;


public class ScreenServer : CService<ScreenServer>, IClient<AnnaController> {

	public System.Action OnOpenExerciseList;
	public System.Action OnCloseExerciseList;
	public System.Action OnExitExercise;
	public System.Action OnExitApplication;

	UIScreen mainScreen;
	UIScreen exerciseScreen;
	UIScreen exerciseTransitionScreen;
	UIScreen exerciseListScreen;
	UIScreen endScreen;

	UIScreen currentScreen;
	UIScreen previousScreen;

	AnnaController annaController;

	private bool isClosing = false;

	void Start() {

		// don't sleep!
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// register to listen to events
		CService<AnnaController>.AddClient(this);
		ServeClients(this);
	}

	/// <summary>
	/// Unsubscribes only if the init animation never ended, since OnEndInitAnimation already clears
	/// the field; client removal runs either way.
	/// </summary>
	protected override void OnDestroy() {
		if (annaController != null) {
			annaController.OnEndAnimation -= OnEndInitAnimation;
		}
		
		CService<AnnaController>.RemoveClient(this);
	}

	void Update() {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			if (isClosing) {
				Application.Quit();
			} else {
				OnClickHomeAndExitButton();
			}
		}
	}

	#region service registration methods
	public void SetMainScreen(UIScreen screen) {
		mainScreen = screen;
		currentScreen = mainScreen;
	}

	public void SetExerciseScreen(UIScreen screen) {
		exerciseScreen = screen;
	}

	public void SetExerciseTransitionScreen(UIScreen screen) {
		exerciseTransitionScreen = screen;
	}

	public void SetExerciseListScreen(UIScreen screen) {
		exerciseListScreen = screen;
	}

	public void SetEndScreen(UIScreen screen) {
		endScreen = screen;
	}
	#endregion service registration methods

	#region public methods

	public void OnEndInitAnimation() {
		mainScreen.ShowScreen(true);
		annaController.OnEndAnimation -= OnEndInitAnimation;
		CService<AnnaController>.RemoveClient(this);
		annaController = null;
	}
	
	/// <summary>
	/// Opening stores the covered screen in previousScreen and closing restores it, so closing
	/// depends on an earlier opening having set previousScreen.
	/// </summary>
	public void ChangeExerciseList() {
		currentScreen.ShowScreen(false);
		if (currentScreen != exerciseListScreen) {
			exerciseListScreen.ShowScreen(true);
			previousScreen = currentScreen;
			currentScreen = exerciseListScreen;

			// send open exercise list event
			if (OnOpenExerciseList != null) {
				OnOpenExerciseList();
			}
		}
		else {
			// send close exercise list event
			if (OnCloseExerciseList != null) {
				OnCloseExerciseList();
			}

			previousScreen.ShowScreen(true);
			currentScreen = previousScreen;
		}
	}

	public void ShowExerciseTransitionScreen(bool show) {
		currentScreen.ShowScreen(false);
		if (show) {
			exerciseTransitionScreen.ShowScreen(true);
			currentScreen = exerciseTransitionScreen;
		}
		else {
			exerciseScreen.ShowScreen(true);
			currentScreen = exerciseScreen;
		}
	}

	public void ShowExerciseScreen(bool show) {
		currentScreen.ShowScreen(false);
		if (show) {
			exerciseScreen.ShowScreen(true);
			currentScreen = exerciseScreen;
		}
		else {
			mainScreen.ShowScreen(true);
			currentScreen = mainScreen;
		}
	}

	/// <summary>
	/// Hides exerciseScreen rather than currentScreen, so it expects to be called while the
	/// exercise screen is the one showing.
	/// </summary>
	public void ShowEndScreen() {
		exerciseScreen.ShowScreen(false);
		endScreen.ShowScreen(true);
		currentScreen = endScreen;
	}

	public void OnClickHomeAndExitButton() {
		// if inside of an exercise
		if (currentScreen != mainScreen) {
			ShowExerciseScreen(false);

			// send exit exercise event
			if (OnExitExercise != null) {
				OnExitExercise();
			}
			return;
		}
		// application is closing
		mainScreen.ShowScreen(false);
		endScreen.ShowScreen(true);
		// send exit application event
		if (OnExitApplication != null) {
			OnExitApplication();
		}

		isClosing = true;
	}

	public void SetExerciseScreenText(string moduleTitle, string exerciseTitle) {
        exerciseScreen.SetText(new string[] { moduleTitle, exerciseTitle });
	}

	#endregion public methods



	#region service registration callback

	/// <summary>
	/// A null service is ignored, so no animation callback gets attached.
	/// </summary>
	public void Serve(AnnaController service) {
		if (service != null) {
			annaController = service;
			annaController.OnEndAnimation += OnEndInitAnimation;
		}
	}
	#endregion service registration callback
}
