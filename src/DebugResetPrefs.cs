/*
 * Deactivates its own object on start, so it does nothing further.
 */
using UnityEngine;
using Parse;

public class DebugResetPrefs : MonoBehaviour
{
	void Start ()
	{
		gameObject.SetActive (false);
	}
}
