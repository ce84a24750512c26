/*
 * Once the ScreenServer serves it, this screen hands itself over as the main screen; it stays a
 * client from Start until it is destroyed.
 */
using UnityEngine;

public class MainScreen : UIScreen, IClient<ScreenServer> {

	void Start () {
		ScreenServer.AddClient (this);
	}

	void OnDestroy(){
		ScreenServer.RemoveClient (this);
	}

	public void Serve(ScreenServer service) {
		if(service != null)
			service.SetMainScreen (this);
	}
}
