/*
 * Switches the path follower to the assigned shape once this object's x reaches -90.5, and logs
 * the current target path's final knot every frame.
 */
using UnityEngine;

[RequireComponent(typeof(MegaPathFollow))]
public class BackVehicleController : MonoBehaviour 
{
	private MegaPathFollow pathFollow;
	public MegaShape shape;

	void Start () 
	{
		pathFollow = GetComponent<MegaPathFollow>();
	}

	void Update () 
	{
		Debug.Log(pathFollow.target.splines[0].knots[pathFollow.target.splines[0].knots.Count-1].p);
		if(transform.position.x >= -90.5)
			pathFollow.target = shape;
	}
}
