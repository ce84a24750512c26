/*
 * Becomes a client of both ScreenServer and ExerciseController in Start, and each service, once it
 * serves the screen, receives it through its own SetExerciseTransitionScreen. A null service is
 * ignored. SetText writes into the Text label that the scene assigns.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the exercise's big title while its audio plays.
/// </summary>
public class ExerciseTransitionScreen : UIScreen, IClient<ScreenServer>, IClient<ExerciseController> {

	public Text Text;

	void Start () {
		ScreenServer.AddClient (this);
		ExerciseController.AddClient (this);
	}

	void OnDestroy(){
		ScreenServer.RemoveClient (this);
		ExerciseController.RemoveClient (this);
	}

	public void SetText (string text){
		Text.text = text;
	}

	public void Serve(ScreenServer service) {
		if(service != null)
			service.SetExerciseTransitionScreen (this);
	}

	public void Serve(ExerciseController service) {
		if(service != null)
			service.SetExerciseTransitionScreen (this);
	}
}
