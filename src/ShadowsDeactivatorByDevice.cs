/*
 * On start, looks for a Light on the same GameObject and turns its shadows off unless
 * androidShadows is ticked. If there is no Light, it logs a warning and leaves everything
 * unchanged.
 */
using UnityEngine;

public class ShadowsDeactivatorByDevice : MonoBehaviour
{
	public bool androidShadows;
	private Light myLight;


	[Header("Global Deactivation")]
	public bool iPadShadows = true;
	public bool iPhoneShadows = true;

	[Header("iPad Specific")]
	public bool iPad1Gen = true;
	public bool iPad2Gen = true;
	public bool iPad3Gen = true;
	public bool iPad4Gen = true;
	public bool iPad5Gen = true;
	
	public bool iPadMini1Gen = true;
	public bool iPadMini2Gen = true;
	public bool iPadMini3Gen = true;
	
	public bool iPadAir2 = true;
	
	[Header("iPhone Specific")]
	public bool iPhone4 = true;
	public bool iPhone4S = true;
	
	public bool iPhone5 = true;
	public bool iPhone5C = true;
	public bool iPhone5S = true;
	
	public bool iPhone6 = true;
	public bool iPhone6Plus = true;

	
	// Use this for initialization
	void Start () 
	{
		myLight = gameObject.GetComponent<Light>();
		// This check must come before the shadows line below, because that line reads the Light
		// again and would fail on an object without one.
		if(!myLight)
		{
			Debug.LogWarning("Put this script on a light!");
			return;
		}

		// With androidShadows left false (the default), shadows are switched off on every device.
		// Ticking it keeps whatever shadow mode the Light already has.
		if(!androidShadows){
			GetComponent<Light>().shadows = LightShadows.None;
		}
	}
}
