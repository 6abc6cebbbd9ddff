/*
 * Keeps the camera at an offset from the car and eases that offset toward a target picked each
 * frame. Next picks normal or special-area mode from the flag that SpecialArea sets. Action then
 * lerps currentPos from lastPosition toward an offset chosen by the car's state, or toward
 * NextPosition in special-area mode. LateUpdate places the camera at the car position plus
 * currentPos and slides a focus point for the camera to look at. lerpInitTime and lastPosition are
 * shared by Next and Action, and they restart whenever the mode or the tracked car state changes.
 */
using System;
using UnityEngine;

public class CamMovement : MonoBehaviour {



	public Transform carTransform;
	private Vector3 currentPos;
	private Vector3 lastPosition;
	public Vector3 idlePos, accePos, reversePos;
	public float lerpDuration;
	float lerpInitTime;

	public camState currentCamState;
	public camState previousCamState;

	private Vector3 nextPosition;

	/// <summary>
	/// Holds the car state whose lerp is running in normal mode. Braking is stored as outOfControl,
	/// so switching between those two does not restart the lerp.
	/// </summary>
	CarController.currentCarState previousCarState; // To check if oscilates, reset time value.

	public enum camState
	{
		normal, specialArea, finishGame
	}

	private bool specialArea;

	public Transform specialAreaActivator;

	[Range(0,20)]
	public float cameraFocusSpeed = 4;
	private Vector3 nextCamFocPos;
	public Transform cameraFocusParent, cameraFocus, idleCamFocTr, acceCamFocTr, reverseCamFocTr;

	public bool lookAtCar;

	void Start()
	{
		carTransform = SingletonManager.Instance.carController.GetComponent<Transform>();
		currentPos = idlePos;
		cameraFocusParent.SetParent(carTransform);
		// The focus parent follows the car at a fixed local offset, and MoveCameraFocus slides
		// cameraFocus inside it.
		cameraFocusParent.localPosition = new Vector3(3, 4, 8);
		specialAreaActivator.gameObject.SetActive (true);
	}

	void LateUpdate () 
	{
		// Runs after Update, so it uses the offset computed this frame. In loseGame the camera
		// stops following the car and stays where it was.
		if (SingletonManager.Instance.levelController.currentLevelState != LevelController.LevelState.loseGame) {
			// Move camera to car position + desire focal point.
			transform.position = new Vector3 (carTransform.position.x + currentPos.x,
				carTransform.position.y + currentPos.y, 
				carTransform.position.z + currentPos.z);
		
			MoveCameraFocus ();
		}
	}

	void Update()
	{
		// Constant read events on state machine.
		currentCamState = Next ();
		Action ();
	}

	/// <summary>
	/// Returns only normal or specialArea. On the first frame after a mode change, it restarts the
	/// lerp clock from the current offset.
	/// </summary>
	private camState Next()
	{
		if (specialArea) {
			if (previousCamState != camState.specialArea) {
				lerpInitTime = Time.time;
				lastPosition = currentPos;
			}
			return camState.specialArea;
		} else {

			if (previousCamState != camState.normal) {
				lerpInitTime = Time.time;
				lastPosition = currentPos;
			}
			return camState.normal;
		}
	}

	private void Action()
	{
		switch (currentCamState) {
		case camState.normal:

			// The first frame in a new car state only restarts the clock, and lerping begins on
			// the next frame. Vector3.Lerp clamps t to 1, so with a lerpDuration of 2, one second
			// in gives the halfway point and from two seconds on the offset sits at its target.
			// Idle matches no branch and leaves currentPos unchanged.
			if (SingletonManager.Instance.carController.carState == CarController.currentCarState.accelerate) {
				if (previousCarState == CarController.currentCarState.accelerate) {
			
					float timeSinceLerpStarted = Time.time - lerpInitTime;
					float lerpPerc = timeSinceLerpStarted / lerpDuration;
					currentPos = Vector3.Lerp (lastPosition, accePos, lerpPerc);

				} else {
					//reset time.
					previousCarState = CarController.currentCarState.accelerate;
					lerpInitTime = Time.time;
					lastPosition = currentPos;
				}
			} else if (SingletonManager.Instance.carController.carState == CarController.currentCarState.reverse) {
				if (previousCarState == CarController.currentCarState.reverse) {

					float timeSinceLerpStarted = Time.time - lerpInitTime;
					float lerpPerc = timeSinceLerpStarted / lerpDuration;
					currentPos = Vector3.Lerp (lastPosition, reversePos, lerpPerc);

				} else {
					//reset time.
					previousCarState = CarController.currentCarState.reverse;
					lerpInitTime = Time.time;
					lastPosition = currentPos;
				}
			} else if (SingletonManager.Instance.carController.carState == CarController.currentCarState.outOfControl || SingletonManager.Instance.carController.carState == CarController.currentCarState.braking) {
				if (previousCarState == CarController.currentCarState.outOfControl) {

					float timeSinceLerpStarted = Time.time - lerpInitTime;
					float lerpPerc = timeSinceLerpStarted / lerpDuration;
					currentPos = Vector3.Lerp (lastPosition, idlePos, lerpPerc);
				} else {
					//reset time.
					previousCarState = CarController.currentCarState.outOfControl;
					lerpInitTime = Time.time;
					lastPosition = currentPos;
				}
			}
			break;
		case camState.specialArea:

			float timeSinceLerpStarted1 = Time.time  - lerpInitTime;
			float lerpPerc1 = timeSinceLerpStarted1 / lerpDuration;
			currentPos = Vector3.Lerp (lastPosition , nextPosition , lerpPerc1);

			break;
		}
		previousCamState = currentCamState;
		
	}

	private void MoveCameraFocus()
	{
		switch (SingletonManager.Instance.carController.carState) {
		case CarController.currentCarState.accelerate:

			nextCamFocPos = acceCamFocTr.localPosition;
	
			break;
		case CarController.currentCarState.outOfControl:
		case CarController.currentCarState.idle:

			nextCamFocPos = idleCamFocTr.localPosition;

			break;
		case CarController.currentCarState.reverse:

			nextCamFocPos = reverseCamFocTr.localPosition;
	
			break;
		}

		// Braking has no case, so the previous target is kept. The focus moves a fixed step toward
		// the target: speed 4 at 0.02 s per frame gives 0.08 units per frame. It stops once within
		// 0.1 units, and z is forced to 0.
		Vector3 dir = (nextCamFocPos - cameraFocus.localPosition);

		if(dir.magnitude > 0.1f)
		{
			dir = dir.normalized;
			cameraFocus.localPosition = new Vector3 (cameraFocus.localPosition.x + dir.x * (Time.deltaTime * cameraFocusSpeed), cameraFocus.localPosition.y + dir.y * (Time.deltaTime * cameraFocusSpeed),0);
		}


		if (lookAtCar)
		{
			Vector3 lookPos = new Vector3 (cameraFocus.position.x, cameraFocusParent.position.y, cameraFocus.position.z);
			transform.LookAt (lookPos);
		}
	}

	public bool SpecialArea{
		get
		{
			return specialArea;
		}
		set
		{
			specialArea = value;
		}
	}
	public Vector3 NextPosition {
		get {
			return nextPosition;
		}
		set {
			nextPosition = value;
		}
	}

}
