/*
 * Drives a character's Animator plus four prop animators (cork, fragance, lectern, spine) and
 * reports when an animation ends through OnEndAnimation. Awake caches the animators, calls
 * AudioController.AddClient so the audio controller can later arrive through Serve, then hides the
 * object and props and disables the component. The Set* coroutines fire a trigger, wait 0.2
 * seconds and freeze that animator at speed zero, leaving it posed until LaunchAnimation or an
 * Activate* method restores speed one. While enabled, Update watches layer 0 and raises
 * OnEndAnimation when the state finishes, then disables itself.
 */
using System;
using System.Collections;
using UnityEngine;

public class AnnaController : CService<AnnaController>, IClient<AudioController>
{
	private const string initAnimTrigger = "0";
	private const string endAnimTrigger = "end";

	public GameObject Glasses;
	public GameObject Chair;
	public GameObject CorkStopper;
	public GameObject Fragance;
	public GameObject Lectern;
	public GameObject Spine;

	public Action OnEndAnimation;
	public Action OnStartAnimation;

	private AudioController audioController;

	private Animator animator;
	private Animator animCork;
	private Animator animFragance;
	private Animator animLectern;
	private Animator animSpine;

	protected override void Awake()
	{
		base.Awake();

		animator = GetComponent<Animator>();

		animCork = CorkStopper.GetComponent<Animator>();
		animFragance = Fragance.GetComponent<Animator>();
		animLectern = Lectern.GetComponent<Animator>();
		animSpine = Spine.GetComponent<Animator>();

		AudioController.AddClient(this);
		ServeClients(this);

		// Starting disabled keeps Update's end check off until LaunchAnimation sets enabled to
		// true.
		gameObject.SetActive(false);
		DeactivateExtraObjects();
		enabled = false;
	}

	protected override void OnDestroy()
	{
		AudioController.RemoveClient(this);

		base.OnDestroy();
	}

	private void Update()
	{
		var stateInfo = animator.GetCurrentAnimatorStateInfo(0);

		// normalizedTime counts passes through the current state, so 2.5 s into a 2 s clip gives
		// 1.25 and ends it; disabling afterwards makes the callback fire once rather than every
		// frame.
		if (stateInfo.normalizedTime >= 1f)
		{
			if (OnEndAnimation != null)
				OnEndAnimation();
			enabled = false;
		}
	}

	public void OnEndInitAnimation()
	{
		if (OnEndAnimation != null)
			OnEndAnimation();
	}

	public void OnEndFinalAnimation()
	{
		if (OnEndAnimation != null)
			OnEndAnimation();
	}

	public void LaunchInitAnimation()
	{
		gameObject.SetActive(true);
		animator.SetTrigger(initAnimTrigger);
		// audioController stays null until Serve has been called with a non-null service, so this
		// needs that to have happened first.
		audioController.PlayWelcome();
	}

	public void AbortInitAnimation()
	{
		gameObject.SetActive(false);
		if (OnEndAnimation != null)
		{
			OnEndAnimation();
		}
		enabled = false;
	}

	public void LaunchEndAnimation()
	{
		gameObject.SetActive(true);

		animator.SetTrigger(endAnimTrigger);

		// Restores speed on all five animators, since earlier Set* coroutines or PauseAnimation
		// may have left them at zero.
		UnpauseAnimation();
	}

	public IEnumerator SetAnimation(string trigger)
	{
		enabled = false;
		gameObject.SetActive(true);

		animator.SetTrigger(trigger);

		// The 0.2 s wait gives the trigger time to take effect before speed drops to zero, so the
		// new state is shown paused near its start.
		yield return new WaitForSeconds(0.2f);

		animator.speed = 0f;
	}

	public void LaunchAnimation()
	{
		if (OnStartAnimation != null)
		{
			OnStartAnimation();
		}

		animator.speed = 1f;
		enabled = true;
	}

	public void LaunchAnimation(string trigger)
	{
		animator.SetTrigger(trigger);
	}

	/// <summary>
	/// Spine's active state is left unchanged here.
	/// </summary>
	public void DeactivateExtraObjects()
	{
		Glasses.SetActive(false);
		Chair.SetActive(false);
		CorkStopper.SetActive(false);
		Fragance.SetActive(false);
		Lectern.SetActive(false);
	}

	public IEnumerator SetCork()
	{
		CorkStopper.SetActive(true);

		animCork.SetTrigger("play");

		yield return new WaitForSeconds(0.2f);

		animCork.speed = 0f;
	}

	public IEnumerator SetFragance()
	{
		Fragance.SetActive(true);

		animFragance.SetTrigger("play");

		yield return new WaitForSeconds(0.2f);

		animFragance.speed = 0f;
	}

	public IEnumerator SetLectern(string animTrigger)
	{
		Lectern.SetActive(true);

		animLectern.SetTrigger(animTrigger);

		yield return new WaitForSeconds(0.2f);

		animLectern.speed = 0f;
	}

	public IEnumerator SetSpine()
	{
		Spine.SetActive(true);

		animSpine.SetTrigger("play");

		yield return new WaitForSeconds(0.2f);

		animSpine.speed = 0f;
	}

	public void ActivateFragance()
	{
		animFragance.speed = 1f;
	}

	public void ActivateCork()
	{
		animCork.speed = 1f;
	}

	public void ActivateLectern()
	{
		animLectern.speed = 1f;
	}

	public void ActivateSpine()
	{
		animSpine.speed = 1f;
	}

	public void PauseAnimation()
	{
		animator.speed = 0f;
		animFragance.speed = 0f;
		animCork.speed = 0f;
		animLectern.speed = 0f;
		animSpine.speed = 0f;
	}

	public void UnpauseAnimation()
	{
		animator.speed = 1f;
		animFragance.speed = 1f;
		animCork.speed = 1f;
		animLectern.speed = 1f;
		animSpine.speed = 1f;
	}

	public void Serve(AudioController service)
	{
		// A null service is ignored, so any audio controller already held is kept.
		if (service != null)
		{
			audioController = service;
		}
	}
}
