using UnityEngine;
using UnityEngine.UI;

public class ExerciseScreen : UIScreen, IClient<ScreenServer> {

	public Text GroupTitle;
	public Text ExerciseTitle;

	void Start () {
		ScreenServer.AddClient (this);
	}

	void OnDestroy(){
		ScreenServer.RemoveClient (this);
	}

	/// <summary>
	/// texts holds the group title, then the exercise title.
	/// </summary>
	public override void SetText (string[] texts){
		GroupTitle.text = texts [0];
		ExerciseTitle.text = texts [1];
	}

	public void Serve(ScreenServer service) {
		if(service != null)
			service.SetExerciseScreen (this);
	}
}
