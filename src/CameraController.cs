/*
 * Controls the scene camera: an Animator on this object drives camera moves by trigger, while
 * field of view and pose are set directly. Start stores the child camera's starting local pose so
 * SetAnimation and LaunchEndAnimation can restore it before firing their trigger. SetAnimation
 * fires a trigger, waits 0.2 s and pauses, and StartAnimation later resumes it.
 */
using System.Collections;
using UnityEngine;

public class CameraController : CService<CameraController>
{
	private const string initAnimTrigger = "0";
	private const string endAnimTrigger = "end";
	private const string idleAnimTrigger = "idle";

	private const int initCameraFov = 35;
	private const int defaultCameraFov = 10;
	private const int tongueTwisterCameraFov = 60;

	public Transform TongueTwisterPosition;

	private Camera mainCamera;

	private Animator cameraAnimator;

	private Vector3 defaultPosition;
	private Quaternion defaultRotation;

	private void Start()
	{
		mainCamera = GetComponentInChildren<Camera>();

		defaultPosition = mainCamera.transform.localPosition;
		defaultRotation = mainCamera.transform.localRotation;

		cameraAnimator = GetComponent<Animator>();

		ServeClients(this);
	}

	public void LaunchInitAnimation()
	{
		mainCamera.fieldOfView = initCameraFov;
		cameraAnimator.SetTrigger(initAnimTrigger);
	}

	public void LaunchEndAnimation()
	{
		mainCamera.transform.localPosition = defaultPosition;
		mainCamera.transform.localRotation = defaultRotation;
		mainCamera.fieldOfView = defaultCameraFov;

		cameraAnimator.SetTrigger(endAnimTrigger);

		UnpauseAnimation();
	}

	public IEnumerator SetAnimation(string trigger)
	{
		// Resetting pose and field of view first makes each new trigger start from the same
		// framing.
		mainCamera.transform.localPosition = defaultPosition;
		mainCamera.transform.localRotation = defaultRotation;
		mainCamera.fieldOfView = defaultCameraFov;

		cameraAnimator.SetTrigger(trigger);

		yield return new WaitForSeconds(0.2f);

		PauseAnimation();
	}

	public void StartAnimation()
	{
		UnpauseAnimation();
	}

	public void SetTongueTwister()
	{
		cameraAnimator.SetTrigger(idleAnimTrigger);
		mainCamera.fieldOfView = tongueTwisterCameraFov;
		// Uses world position and rotation, so the camera lands on the marker whatever its
		// parent's pose.
		mainCamera.transform.position = TongueTwisterPosition.position;
		mainCamera.transform.rotation = TongueTwisterPosition.rotation;

		UnpauseAnimation();
	}

	public void PauseAnimation()
	{
		cameraAnimator.speed = 0f;
	}

	public void UnpauseAnimation()
	{
		cameraAnimator.speed = 1f;
	}
}
