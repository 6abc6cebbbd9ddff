/*
 * A trigger volume: while a collider tagged MainCamera is inside, CamMovement eases toward
 * camPosition, and leaving the volume returns it to normal following.
 */
using UnityEngine;

public class SpecialArea : MonoBehaviour {

	public Vector3 camPosition;
	public CamMovement mainCam;

	// Use this for initialization
	void Start () {
		mainCam = Camera.main.GetComponent<CamMovement> ();
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "MainCamera") 
		{
			mainCam.NextPosition = camPosition;
			mainCam.SpecialArea = true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == "MainCamera") 
		{
			mainCam.SpecialArea = false;

		}
	}
}
