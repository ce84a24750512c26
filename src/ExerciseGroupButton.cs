using UnityEngine;

/// <summary>
/// Launches the first exercise of its group from the exercise list, outside continuous flow.
/// </summary>
public class ExerciseGroupButton : UIButton, IClient<ExerciseController> {

	public string GroupId;

	private ExerciseController exerciseController;

	void Start(){
		ExerciseController.AddClient (this);
	}

	void OnDestroy(){
		ExerciseController.RemoveClient (this);
	}

	protected override void OnClick(){
		this.exerciseController.ContinuousFlow = false;
		this.exerciseController.LaunchExercise (GroupId);
	}

	public void Serve(ExerciseController service) {
		if(service != null)
			this.exerciseController = service;
	}
}
