/*
 * Sways this object about Y, flipping direction every rotationSpeed seconds, and spins each wheel
 * about X at 720 degrees per second.
 */
using UnityEngine;

public class BurnWheel : MonoBehaviour 
{
	public Transform[] wheels;
	public float rotationDegress;
	public float rotationSpeed;

	private bool rotationOnClockDirection;

	void Start () 
	{
		rotationOnClockDirection = true;

		Invoke("ChangeRotationDirection",rotationSpeed);
	}

	void Update () 
	{
		// Rate is rotationDegress times rotationSpeed degrees per second, so values of 30 and 2
		// give 60.
		transform.Rotate(new Vector3(0f,(rotationOnClockDirection?1:-1) * rotationDegress * Time.deltaTime *rotationSpeed,0f));

		foreach(Transform wheel in wheels)
		{
			wheel.Rotate(new Vector3(720f * Time.deltaTime,0f,0f));
		}

	}

	private void ChangeRotationDirection()
	{
		rotationOnClockDirection = !rotationOnClockDirection;
		Invoke("ChangeRotationDirection",rotationSpeed);
	}
}
