using UnityEngine;

public class BackModule : MonoBehaviour
{
	private MegaShapeLine line;
	private Vector3 finalKnotPos;

	public Vector3 FinalKnotPos
	{
		get{return finalKnotPos;}
	}

	void Awake () 
	{
		line = GetComponentInChildren<MegaShapeLine>();
		GetFinalKnotPoint();
	}

	void GetFinalKnotPoint()
	{
		// Takes the first spline's last knot; a spline with no knots makes finalKnotIndex -1 and
		// the lookup throws.
		int finalKnotIndex = line.splines[0].knots.Count - 1; 
		finalKnotPos = line.splines[0].knots[finalKnotIndex].p;
	}
}
