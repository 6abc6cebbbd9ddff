/*
 * Every physics step, zeroes the chosen world position axes of the transform and the chosen axes
 * of the rigidbody's angular velocity.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]

public class RigidodyGlobalConstrains : MonoBehaviour 
{
	private Rigidbody rigidbody;

	public bool positionX;
	public bool positionY;
	public bool positionZ;

	public bool rotationX;
	public bool rotationY;
	public bool rotationZ;

	void Start () 
	{
		rigidbody = gameObject.GetComponent<Rigidbody>();
	}

	void FixedUpdate () 
	{
		Vector3 pos = gameObject.transform.position;

		if(positionX)
			pos.x = 0;

		if(positionY)
			pos.y = 0;

		if(positionZ)
			pos.z = 0;


		// Chosen position axes snap to world zero, not to the object's starting value.
		gameObject.transform.position = pos;


		
		Vector3 rot = rigidbody.angularVelocity;
		
		if(rotationX)
			rot.x = 0;
		
		if(rotationY)
			rot.y = 0;
		
		if(rotationZ)
			rot.z = 0;

		rigidbody.angularVelocity = rot;
		
	}
}
