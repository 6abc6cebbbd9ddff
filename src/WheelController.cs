/*
 * Keeps a wheel's visual object on its WheelCollider and applies the motor and brake torque set by
 * SetUpWheel. Each Update copies the collider's world pose, then casts a ray downward. If ground
 * lies within radius plus suspension distance, the wheel snaps onto it; if not, FixedUpdate eases
 * the wheel toward full suspension extension and then pins it there. Torque calls do nothing while
 * IsWheelWorking is false. FixedUpdate samples the collider's grounded flag for IsGrounded.
 */
using UnityEngine;

public class WheelController : MonoBehaviour {

	public WheelCollider wheelColl;

	//Motor
	private float maxTorqueAcc;
	private float maxTorqueDec, maxTorqueBrake;
	private float wheelReturnSpeed;

	private bool isGrounded;
	private bool isWorking = true;

	private bool isPlacing, isPlaced;

	private Vector3 finalPosition;
	private float totalDistance;
	private float startTime;

	public enum WheelType
	{
		front,
		back
	};

	[HideInInspector]
	public Rigidbody wheelRigidBody;
	
	[HideInInspector]
	public SphereCollider wheelMesh;

	[HideInInspector]
	public RoadType currentGround;	 

	void Start () {
		GetWheelComponents();
	}

	void FixedUpdate () {
		if(isPlacing){
			// The Lerp fraction is elapsed time × wheelReturnSpeed / totalDistance, applied from
			// the current position, so the approach speeds up over time. Example: with speed 2 and
			// distance 0.5, the fraction reaches 1 after 0.25 s. Within 0.1 units the wheel snaps
			// into place and is marked placed.
			if(Vector3.Distance(transform.position, finalPosition) > 0.1f){
				float distCovered = (Time.time - startTime) * wheelReturnSpeed;
				float fracJourney = distCovered / totalDistance;
				transform.position = Vector3.Lerp(transform.position, finalPosition, fracJourney);
			}else{
				isPlacing = false;
				transform.position = finalPosition;
				isPlaced = true;
			}
		}
		isGrounded = wheelColl.isGrounded;
	}
	
	void Update () {
		Quaternion q;
		Vector3 p;
		
		wheelColl.GetWorldPose( out p, out q );
		
		gameObject.transform.position = p;
		gameObject.transform.rotation = q;

		WheelPosition();
	}



	void WheelPosition(){
		RaycastHit hit;
		hit = new RaycastHit();
		Vector3 newPosition = Vector3.zero;
		// Layer mask 1 hits only layer 0.
		int mask = 1;

		if(Physics.Raycast(wheelColl.transform.position, -wheelColl.transform.up, out hit, wheelColl.radius + wheelColl.suspensionDistance, mask)){
			isPlacing = false;
			isPlaced = false;
			// The contact point is raised by the radius so the wheel's rim rests on the surface.
			// currentGround is the hit object's RoadType and is null if that object has none.
			newPosition = hit.point + wheelColl.transform.up*wheelColl.radius;
			transform.position = newPosition;
			currentGround = hit.transform.GetComponent<RoadType>();
		}else{
			currentGround = null;

			finalPosition = wheelColl.transform.position - wheelColl.transform.up*wheelColl.suspensionDistance;
			// The ease starts only once per airborne spell. After it finishes, the wheel is set
			// straight to finalPosition each frame, because Update has just moved it back to the
			// collider pose.
			if(!isPlacing && !isPlaced){
				isPlacing = true;
				startTime = Time.time;
				totalDistance = Vector3.Distance(wheelColl.transform.position, finalPosition);
			}else if(!isPlacing && isPlaced){
				transform.position = finalPosition;
			}				
		}
	}
	
	/// <summary>
	/// Each call adds a third of _suspension to suspensionDistance, so 0.3 adds 0.1, and a second
	/// call adds another 0.1.
	/// </summary>
	public void SetUpWheel(float _maxTorqueAcc,	float _maxTorqueDecc, float _maxTorqueBrake, float _wheelReturnSpeed, float _suspension){
		maxTorqueAcc = _maxTorqueAcc;
		maxTorqueDec = _maxTorqueDecc;
		maxTorqueBrake = _maxTorqueBrake;
		wheelReturnSpeed = _wheelReturnSpeed;
		wheelColl.suspensionDistance += _suspension/3;
	}
	
	public void Accelerate(float motor){
		if(isWorking){
			wheelColl.motorTorque = maxTorqueAcc*motor;
		}
	}

	/// <summary>
	/// With finishing true, only the brake is released and motorTorque keeps its current value.
	/// </summary>
	public void Braking(bool finishing){
		if(isWorking){
			if(!finishing){
				wheelColl.brakeTorque = maxTorqueBrake;
				wheelColl.motorTorque = 0;
			}else{
				wheelColl.brakeTorque = 0;
			}
		}
	}

	public void Reverse(float motor){
		if(isWorking){
			wheelColl.motorTorque = maxTorqueDec*motor;
			Debug.Log("Reverse: "+this.gameObject.name+ wheelColl.motorTorque);
		}
	}
	
	public void StopingMovement(){
		if(isWorking){
			wheelColl.brakeTorque = 0;
			wheelColl.motorTorque = 0;	
		}
	}
	
	private void GetWheelComponents(){
		Rigidbody localWR = GetComponentInChildren<Rigidbody>();
		if(localWR!=null){
			wheelRigidBody = localWR;
		}else{
			Debug.LogWarning("La rueda necesita un RigidBody");
		}

		SphereCollider localWM = GetComponentInChildren<SphereCollider>();
		if(localWM!=null){
			wheelMesh = localWM;
		}else{
			Debug.LogWarning("La rueda necesita un Collider");
		}
	}

	public bool IsWheelWorking{
		get { return isWorking;}
		set { isWorking = value;}
	}

	public bool IsGrounded{
		get { return isGrounded;}
	}
	
}
