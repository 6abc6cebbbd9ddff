/*
 * Tags a road object with its kind and integer forces.
 */
using UnityEngine;

public class RoadType : MonoBehaviour 
{
	public enum Types
	{
		none = 0,
		normal = 1,
		twist = 2,
		TOTAL
	};
	
	public Types roadType;
	
	public int[] forces;
}
