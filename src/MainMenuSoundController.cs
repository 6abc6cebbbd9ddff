/*
 * Switches the menu engine sound: all engine sources are disabled, then the chosen car's volume
 * tween restarts.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class MainMenuSoundController : MonoBehaviour 
{
	public AudioClip yawSound;
	public AudioSource[] engineSources;
	
	
	public void ChangeCarEngineSound(int indexCar)
	{
		
		for(int i = 0; i < engineSources.Length; i++)
			engineSources[i].enabled = false;
		
		// indexCar must be a valid engineSources index.
		TweenVolume tws = engineSources[indexCar].GetComponent<TweenVolume>();
		tws.ResetToBeginning();
		tws.PlayForward();

	}
}
