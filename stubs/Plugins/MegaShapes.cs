// Stand-in for MegaShapes (the spline and loft plugin): shapes made of splines of knots, the loft
// that would build the road mesh along them, its layers, and the path follower that moves an
// object along a shape. Knot positions are local to the shape's transform. No mesh is built.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MegaKnot
{
	public Vector3 p;

	public MegaKnot (Vector3 p) { this.p = p; }
}

[System.Serializable]
public class MegaSpline
{
	public List<MegaKnot> knots = new List<MegaKnot> ();

	/// <summary>The point at distance d along the straight segments between the knots (clamped to the ends).</summary>
	public Vector3 PointAt (float d)
	{
		if (knots.Count == 0) return Vector3.zero;
		for (int i = 1; i < knots.Count; i++)
		{
			float seg = Vector3.Distance (knots[i - 1].p, knots[i].p);
			if (d <= seg)
				return Vector3.Lerp (knots[i - 1].p, knots[i].p, seg > 0f ? d / seg : 1f);
			d -= seg;
		}
		return knots[knots.Count - 1].p;
	}
}

public class MegaShape : MonoBehaviour
{
	public List<MegaSpline> splines = new List<MegaSpline> ();
}

public class MegaShapeLine : MegaShape { }

/// <summary>Would build a mesh by lofting its layers along a shape; nothing is built here.</summary>
public class MegaShapeLoft : MonoBehaviour { }

/// <summary>One layer of a loft; the game only switches it off.</summary>
public class MegaLoftLayerSimple : MonoBehaviour { }

/// <summary>
/// Keeps its object on the target shape's first spline, distance units from the first knot;
/// distance grows by speed units a second (speed 0 by default: the scene sets it).
/// </summary>
public class MegaPathFollow : MonoBehaviour
{
	public MegaShape target;
	public float distance;
	public float speed;

	void Update ()
	{
		if (target == null || target.splines.Count == 0 || target.splines[0].knots.Count == 0)
			return;
		distance += speed * Time.deltaTime;
		transform.position = target.transform.TransformPoint (target.splines[0].PointAt (distance));
	}
}
