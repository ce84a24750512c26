/*
 * Shows a frame rate reading on the Text component of its object, toggled with F12. While active,
 * Update counts frames and, every frequency seconds of real time, recomputes the rate and colours
 * the text by band.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class FPSCounter : MonoBehaviour 
{ 
	public bool bActive;
	public float frequency = 0.5f; //How often the FPS should be updates, in seconds.
	public int FramesPerSec { get; protected set; }

	private double lastInterval; //Time
	private int frames = 0; //Frames drawn over the interval
	
	private Text textFPS;

	void Start() 
	{
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;

		textFPS = GetComponent<Text>();
		textFPS.enabled = bActive;
	}

	void Update() 
	{
		if(Input.GetKeyUp(KeyCode.F12))
		{
			ChangeVisibility();
		}

		if(bActive)
		{
			++frames;
			float timeNow = Time.realtimeSinceStartup;

			if (timeNow > lastInterval + frequency)
			{
				// Frames over elapsed real seconds, truncated: 31 frames in 0.52 s gives 59. Bands
				// are below 10 red, below 20 magenta, below 30 orange, otherwise green.
				FramesPerSec = (int)(frames / (timeNow - lastInterval));

				frames = 0;
				lastInterval = timeNow;

				if(FramesPerSec < 10)
				{
					textFPS.color = Color.red;
				}
				else if(FramesPerSec < 20)
				{
					textFPS.color = Color.magenta;
				}
				else if(FramesPerSec < 30)
				{
					textFPS.color = new Color32(230, 95, 0, 255);
				}
				else 
				{
					textFPS.color = Color.green;
				}

				textFPS.text = FramesPerSec.ToString() + " fps";
			}
        }
	}

	public void ChangeVisibility()
	{
		bActive = !bActive;
		textFPS.enabled = bActive;
		// Resetting the interval and count keeps time spent hidden out of the next reading.
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}
}
