/*
 * Plays narration clips loaded from the Resources "Exercises" folder through a single AudioSource
 * and tells listeners about pause and volume changes. The fixed clips (intro, welcome,
 * explication, end) share the clip field, while exercise title, main and indexed clips each have
 * their own fields. Each play method returns the clip length in seconds so callers can time what
 * follows. Start caches the AudioSource, so play calls made before Start find no source.
 * ReleaseMemory unloads all clips still held.
 */
using System;
using UnityEngine;

public class AudioController : CService<AudioController>
{
	private const string introAudioFile = "0.0 presentacion App";
	private const string welcomeAudioFile = "0.1 saludo Anna";
	private const string explicationAudioFile = "0.2 explicacion ejercicios";
	private const string endAudioFile = "9.0 Cierre App 01";

    public Action<float> OnChangedVolume;
    public Action<bool> OnChangedPause;
 
	private AudioSource audioSource;
	private AudioClip clip;

	private AudioClip exerciseTitleAudio;
	private AudioClip exerciseMainAudio;

	private AudioClip[] exerciseAudioList;

	private AudioButton audioButton;
	
	private void Start()
	{
		audioSource = GetComponent<AudioSource>();

		ServeClients(this);
	}

	public float PlayIntro()
	{
		// If nothing exists at that path, Load returns null and reading length throws.
		clip = Resources.Load("Exercises/" + introAudioFile) as AudioClip;
		audioSource.clip = clip;
		audioSource.Play();

		return clip.length;
	}

	public float PlayWelcome()
	{
		// Unloads the clip left by the previous fixed-clip call before replacing it; PlayIntro and
		// PlayEnd overwrite the field without unloading.
		Resources.UnloadAsset(clip);
		clip = Resources.Load("Exercises/" + welcomeAudioFile) as AudioClip;
		audioSource.clip = clip;
		audioSource.Play();

		return clip.length;
	}

	public float PlayExplication()
	{
		Resources.UnloadAsset(clip);
		clip = Resources.Load("Exercises/" + explicationAudioFile) as AudioClip;
		audioSource.clip = clip;
		audioSource.Play();

		return clip.length;
	}

	public float SetAndPlayExerciseTitle(string fileName)
	{
		exerciseTitleAudio = Resources.Load("Exercises/" + fileName) as AudioClip;
		audioSource.clip = exerciseTitleAudio;
		audioSource.Play();

		return exerciseTitleAudio.length;
	}

	public float SetAndPlayExerciseMain(string fileName)
	{
		exerciseMainAudio = Resources.Load("Exercises/" + fileName) as AudioClip;
		audioSource.clip = exerciseMainAudio;
		audioSource.Play();

		return exerciseMainAudio.length;
	}
	
	public void SetExerciseAudioList(string[] fileNames)
	{
		// The list is rebuilt on each call with one entry per name, so PlayExerciseAudioIndex(0)
		// plays fileNames[0].
		exerciseAudioList = new AudioClip[fileNames.Length];

		for (int i = 0; i < fileNames.Length; i++)
		{
			exerciseAudioList[i] = Resources.Load("Exercises/" + fileNames[i]) as AudioClip;
		}
	}
	
	public float PlayExerciseAudioIndex(int index)
	{
		// index must fall within the list last set; out of range throws, and no list set yet means
		// a null array.
		audioSource.clip = exerciseAudioList[index];
		audioSource.Play();

		return audioSource.clip.length;
	}
	
	public float PlayEnd()
	{
		clip = Resources.Load("Exercises/" + endAudioFile) as AudioClip;
		audioSource.clip = clip;
		audioSource.Play();

		return clip.length;
	}

	public void StopAudio()
	{
		audioSource.Stop();
	}

	public void PauseAudio()
	{
		audioSource.Pause();
        
        if(OnChangedPause != null)
        {
            OnChangedPause(true);
        }
	}

	public void UnpauseAudio()
	{
		audioSource.UnPause();
        
        if(OnChangedPause != null)
        {
            OnChangedPause(false);
        }
	}

	public void SetVolume(float volume)
	{
		audioSource.volume = volume;
        
        if(OnChangedVolume != null)
        {
            OnChangedVolume(volume);
        }
	}

	public void ReleaseMemory()
	{
		if (clip != null)
		{
			Resources.UnloadAsset(clip);
			clip = null;
		}

		if (exerciseTitleAudio != null)
		{
			Resources.UnloadAsset(exerciseTitleAudio);
			exerciseTitleAudio = null;
		}

		if (exerciseMainAudio != null)
		{
			Resources.UnloadAsset(exerciseMainAudio);
			exerciseMainAudio = null;
		}

		if (exerciseAudioList != null)
		{
			foreach (var sound in exerciseAudioList)
			{
				// Unloads every clip in the list before the array reference is dropped.
				Resources.UnloadAsset(sound);
			}
			exerciseAudioList = null;
		}
	}

    public void SetAudioButton(AudioButton button)
    {
        audioButton = button;
    }

    public void EnableAudioButton(bool enabled)
    {
        // Needs SetAudioButton to have been called first, as audioButton starts null.
        audioButton.gameObject.SetActive(enabled);
    }

	public bool IsPlaying()
	{
		return audioSource.isPlaying;
	}

	public float GetVolume()
	{
		return audioSource.volume;
	}

	public float GetRemainingAudioTime()
	{
		// A 12 s clip played 4.5 s in leaves 7.5 s.
		return audioSource.clip.length - audioSource.time;
	}
}
