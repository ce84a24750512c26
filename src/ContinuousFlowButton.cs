/*
 * Starts the guided run of all exercises. A click sets continuous-flow mode on the exercise
 * controller, launches exercise "01" of the configured group and shows the transition screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinuousFlowButton : UIButton, IClient<ScreenServer>, IClient<ExerciseController> {

	public string FirstGroupId;

	private ExerciseController exerciseController;
	private ScreenServer screenServer;

	void Start(){
		ExerciseController.AddClient (this);
		ScreenServer.AddClient (this);
	}

	void OnDestroy(){
		ExerciseController.RemoveClient (this);
		ScreenServer.RemoveClient (this);
	}

	/// <summary>
	/// Both services must have been served before a click. Otherwise the stored references are
	/// still null.
	/// </summary>
	protected override void OnClick(){
		this.exerciseController.ContinuousFlow = true;
		this.exerciseController.LaunchExercise (FirstGroupId, "01");
		this.screenServer.ShowExerciseTransitionScreen (true);
	}

	public void Serve(ExerciseController service) {
		if(service != null)
			this.exerciseController = service;
	}

	public void Serve(ScreenServer service) {
		if(service != null)
			this.screenServer = service;
	}
}
