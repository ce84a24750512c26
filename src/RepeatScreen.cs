using UnityEngine;

/// <summary>
/// Offered by ExerciseController at the end of an exercise outside continuous flow.
/// </summary>
public class RepeatScreen : UIScreen, IClient<ExerciseController> {

	private ExerciseController exerciseController;

	void Start () {
		ExerciseController.AddClient (this);
	}

	void OnDestroy(){
		if (exerciseController != null)
			exerciseController.OnShowRepeatScreen -= ShowScreen;
		ExerciseController.RemoveClient (this);
	}

	public void Serve(ExerciseController service) {
		if(service != null)
		{
			exerciseController = service;
			exerciseController.OnShowRepeatScreen += ShowScreen;
		}
	}
}
