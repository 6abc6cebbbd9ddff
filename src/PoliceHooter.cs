/*
 * Flashes a blue and a red lens flare in turn and plays a siren while the car is low on fuel.
 * Start subscribes ToggleSiren to onLowFuel and DisableHooter to onLoseGame, then disables the
 * component and both flares. ToggleSiren switches between on and off and moves its subscription
 * between onLowFuel and onHighFuel, so it listens for the event that matches its current state.
 */
using UnityEngine;

public class PoliceHooter : MonoBehaviour {

	public GameObject blueLight;
	public GameObject redLight;
	
	AudioSource sirena;

	LensFlare blueFlare;
	LensFlare redFlare;

	float maxBrightness;
	float minBrightness;
	
	float deltaBrightness;
	
	float blueBrightness;
	float redBrightness;
	
	bool blueOn;
	bool lightUp;

	[HideInInspector]
	public bool enable = true;

	void Start () {
		deltaBrightness = 0.1f;
		maxBrightness = 1.0f;
		blueBrightness = redBrightness = minBrightness = 0.0f;
		
		blueOn = true;
		lightUp = true;
		
		sirena = transform.GetComponent<AudioSource>();

		blueFlare = blueLight.GetComponent<LensFlare>();
		redFlare = redLight.GetComponent<LensFlare>();
		blueFlare.fadeSpeed = 10;
		redFlare.fadeSpeed = 10;
		
		SingletonManager.Instance.carController.onLowFuel+=ToggleSiren;
		SingletonManager.Instance.levelController.onLoseGame+=DisableHooter;
		enabled = false;
		blueFlare.enabled = false;
		redFlare.enabled = false;
	}
	
	/// <summary>
	/// Only one colour ramps at a time. Its brightness rises by 0.1 per frame to 1, then falls back
	/// to 0, and then the other colour takes over. Each colour therefore takes roughly twenty
	/// frames per flash.
	/// </summary>
	void Update () {
		if(enabled)
		{
			if(blueOn)
			{
				if(lightUp)
				{
					if(blueBrightness < maxBrightness)
					{
						blueBrightness+=deltaBrightness;
					}
					else
					{
						lightUp = false;
					}
				}
				else
				{
					if(blueBrightness > minBrightness)
					{
						blueBrightness-=deltaBrightness;
					}
					else
					{
						lightUp = true;
						blueOn = false;
					}
				}
			}
			else //Red
			{
				if(lightUp)
				{
					if(redBrightness < maxBrightness)
					{
						redBrightness+=deltaBrightness;
					}
					else
					{
						lightUp = false;
					}
				}
				else
				{
					if(redBrightness > minBrightness)
					{
						redBrightness-=deltaBrightness;
					}
					else
					{
						lightUp = true;
						blueOn = true;
					}
				}
			}
		
			blueFlare.brightness = blueBrightness;
			redFlare.brightness = redBrightness;
		}
	
		
	}
	
	/// <summary>
	/// Turning on adds the component to onHighFuel so a refuel turns it off. Turning off puts it
	/// back on onLowFuel for the next low-fuel event.
	/// </summary>
	void ToggleSiren(){
		
		SingletonManager.Instance.carController.onLowFuel-=ToggleSiren;
		
		if(!enabled)
		{
			SingletonManager.Instance.carController.onLowFuel-=ToggleSiren;
			SingletonManager.Instance.carController.onHighFuel+=ToggleSiren;

			enabled = true;
			blueFlare.enabled = true;
			redFlare.enabled = true;
			
			
			sirena.Play();
		}
		else
		{
			SingletonManager.Instance.carController.onLowFuel+=ToggleSiren;
			SingletonManager.Instance.carController.onHighFuel-=ToggleSiren;
			
			enabled = !enabled;
			blueFlare.enabled = false;
			redFlare.enabled = false;
			
			sirena.Stop();
		}
	}

	/// <summary>
	/// Removes both fuel subscriptions so no fuel event restarts the lights or siren after a loss,
	/// then turns off the flares and the siren.
	/// </summary>
	void DisableHooter(){
		SingletonManager.Instance.carController.onLowFuel-=ToggleSiren;
		SingletonManager.Instance.carController.onHighFuel-=ToggleSiren;
		
		enabled = !enabled;
		blueFlare.enabled = false;
		redFlare.enabled = false;
		
		sirena.Stop();
	}
	
}
