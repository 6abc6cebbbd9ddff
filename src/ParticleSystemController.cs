/*
 * Drives the car's particle effects each frame from the car controller held by SingletonManager.
 * When the car is grounded and faster than velMinParticle, wheel dust points against the direction
 * of travel. Acceleration exhaust appears only while neither low-fuel smoke nor nitro smoke is
 * emitting. Nitro, explosion and hit effects start on request. Low-fuel smoke follows the car's
 * onLowFuel and onHighFuel events: each handler unsubscribes itself and subscribes the other.
 * Losing the game turns the smoke off.
 */
using UnityEngine;
using System.Collections;

public class ParticleSystemController : MonoBehaviour {
	
	public ParticleSystem[] wheelsParticles;

	public float velMinParticle;
	
	public ParticleSystem[] nitroSparks;
	public ParticleSystem[] nitroSmoke;
	
	public ParticleSystem explodeParticles;

	public ParticleSystem accelerationParticles;

	public ParticleSystem onLowFuelParticles;

	void Start () {
		SingletonManager.Instance.particleSystemController = this;
		SingletonManager.Instance.carController.onLowFuel+=ToggleLowFuel;
		SingletonManager.Instance.levelController.onLoseGame+=DisableSmoke;
	}
	
	void Update () {	

		// Only the x component of velocity is tested. Speeds between -velMinParticle and
		// velMinParticle, and any state that is not grounded, fall through to the else branch.
		if(SingletonManager.Instance.carController.myRB.velocity.x > velMinParticle &&
		    SingletonManager.Instance.carController.currentWheelsPlace == CarController.wheelsPlace.grounded) {
			if(!onLowFuelParticles.enableEmission && !nitroSmoke[0].enableEmission)
				accelerationParticles.enableEmission = true;
			// Positive x velocity aims the dust along -transform.forward. The negative-x branch
			// aims it along transform.forward and leaves the acceleration emission unchanged.
			ActivateWheelsParticlesFacingTo(-transform.forward);
		}else if(SingletonManager.Instance.carController.myRB.velocity.x < -velMinParticle &&
		         SingletonManager.Instance.carController.currentWheelsPlace == CarController.wheelsPlace.grounded) {
			ActivateWheelsParticlesFacingTo(transform.forward);	
		}else{
			accelerationParticles.enableEmission = false;
			for (int i=0; i<wheelsParticles.Length; i++) {
				wheelsParticles[i].enableEmission = false;
			}
		}
			
	}

	private void ActivateWheelsParticlesFacingTo(Vector3 particlesDirection){
		for (int i=0; i<wheelsParticles.Length; i++) {
			wheelsParticles[i].transform.rotation = Quaternion.LookRotation(particlesDirection);
			wheelsParticles[i].enableEmission = true;
		}
	}

	/// <summary>
	/// A duration above zero restarts a timed boost. All pending Invokes are cancelled and the
	/// sparks and smoke are stopped, so the smoke check below passes and the new timers replace the
	/// old ones. With duration 0, the smoke stays on until DisableNitroSmoke is called, and a call
	/// made while smoke is already on only turns off acceleration.
	/// </summary>
	public void EnableNitro(float duration = 0){
		accelerationParticles.enableEmission = false;
		if(duration>0){
			CancelInvoke();
			DisableNitroSparks();
			DisableNitroSmoke();
		}


		if (!nitroSmoke[0].enableEmission) {
			for(int i = 0; i<nitroSparks.Length; i++){
				nitroSparks[i].gameObject.SetActive(true);
			}
			
			for(int i = 0; i<nitroSmoke.Length; i++){
				nitroSmoke[i].enableEmission = true;
			}
			
			// The first spark system's duration serves as the shutoff time for every spark system.
			Invoke("DisableNitroSparks", nitroSparks[0].duration);
			if(duration > 0)
				Invoke("DisableNitroSmoke", duration);
		}
	}

	private void DisableNitroSparks(){
		for(int i = 0; i<nitroSparks.Length; i++){
			nitroSparks[i].Stop();
			nitroSparks[i].gameObject.SetActive(false);
		}
	}

	public void DisableNitroSmoke(){
		for(int i = 0; i<nitroSmoke.Length; i++){
			nitroSmoke[i].enableEmission = false;
		}
	}

	public void Explode(){
		explodeParticles.Play();
	}
	
	public void PlayHitParticleSystem(ParticleSystem ps){
		ps.gameObject.SetActive(true);
		StartCoroutine(StopParticleSystem(ps));
	}
	
	/// <summary>
	/// Deactivates the hit effect after one period of its duration.
	/// </summary>
	IEnumerator StopParticleSystem(ParticleSystem ps){
		yield return new WaitForSeconds(ps.duration);
		ps.gameObject.SetActive(false);
	}

	public void ToggleLowFuel(){
		SingletonManager.Instance.carController.onLowFuel-=ToggleLowFuel;
		SingletonManager.Instance.carController.onHighFuel+=DisableSmoke;
		accelerationParticles.enableEmission = false;
		onLowFuelParticles.enableEmission = true;
	}

	public void DisableSmoke(){
		SingletonManager.Instance.carController.onHighFuel-=DisableSmoke;
		SingletonManager.Instance.carController.onLowFuel+=ToggleLowFuel;
		accelerationParticles.enableEmission = false;
		onLowFuelParticles.enableEmission = false;
	}
}
