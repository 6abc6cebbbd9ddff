/*
 * Plays the car's engine loop and one-shot effects through SingletonManager's audio manager. Start
 * starts a looping engine source and hooks the level-loss, landing, GUI pause, score and unpause
 * events. Pause and score set isActive to false, and unpause sets it to true. While active, Update
 * restarts the engine if it stopped and eases its pitch toward a target chosen from the car state;
 * while inactive, it pauses the engine. Nitro uses a separate looping source, created on first use
 * and removed by a coroutine after a timed boost.
 */
using UnityEngine;
using System.Collections;

public class SoundController : MonoBehaviour {
	bool isActive;

	public AudioClip nitroEffect;
	public AudioClip nitroExplode;
	bool hasNitro;
	AudioSource nitroAudioSource;

	public AudioClip explodeClip;
	public float explodeVolume;

	public AudioClip hitClip;
	public float hitVolume;

	public AudioClip groundClip;
	public float groundVolume;

	public AudioClip engineClip;
	public float engineVolume;
	AudioSource engineAudioSource;
	
	public float idlePitch;
	public float accPitch;
	public float reverPitch;
	public float brakePitch;

	public float accPitchSpeed;
	public float idlePitchSpeed;
	public float brakingPitchSpeed;
	public float reversePitchSpeed;


	float pitchSpeed;
	float currentPitch;
	float nextPitch;
	float currTime;

	void Start () {
		SingletonManager.Instance.soundController = this;
		isActive = true;
		engineAudioSource = new AudioSource();
		engineAudioSource = SingletonManager.Instance.audioManager.Play(engineClip, this.transform, engineVolume, true);
		
		currentPitch = idlePitch;
		nextPitch = idlePitch;

		LevelController levelController = FindObjectOfType<LevelController>();
		levelController.onLoseGame += DestroySoundEngine;

		CarController carController = GetComponent<CarController>();
		carController.onLanding += PlayLandingSound;

		GUIController gui = FindObjectOfType<GUIController>();
		gui.pauseAction += PauseSound;
		gui.enableScore += PauseSound;

		gui.unPauseAction += RestartSound;
	}
	
	void Update () {
		if (isActive) {
			if (engineAudioSource != null && !engineAudioSource.isPlaying) {
					engineAudioSource.Play();
			}
			CheckCarState();		
		} else {
			if(engineAudioSource != null)
				engineAudioSource.Pause();
		}

	}

	void CheckCarState(){
		switch (SingletonManager.Instance.carController.carState) {
			case CarController.currentCarState.outOfControl:
				nextPitch = idlePitch;
				pitchSpeed = idlePitchSpeed;
				break;
			case CarController.currentCarState.idle:
				nextPitch = idlePitch;
				pitchSpeed = idlePitchSpeed;
				break;
			case CarController.currentCarState.accelerate:
				nextPitch = accPitch;
				pitchSpeed = accPitchSpeed;
				break;
			case CarController.currentCarState.braking:
				nextPitch = brakePitch;
				pitchSpeed = brakingPitchSpeed;
				break;
			case CarController.currentCarState.reverse:
				nextPitch = reverPitch;
				pitchSpeed = reversePitchSpeed;
				break;
		}

		// The Lerp factor grows by deltaTime*pitchSpeed each frame, so steps speed up until the
		// pitch is within 0.01 of the target, and then currTime returns to 0 for the next change.
		// Example: with pitchSpeed 2 at 60 fps, the factor rises about 0.033 per frame and reaches
		// 1 after about 30 frames, when the pitch lands on the target.
		if(Mathf.Abs(nextPitch-currentPitch)>0.01f){
			currentPitch = Mathf.Lerp(currentPitch, nextPitch, currTime);
			currTime += Time.deltaTime*pitchSpeed;
		}else{
			currTime = 0;
		}
			
			if (engineAudioSource)
				engineAudioSource.pitch = currentPitch;
	}

	void PlayLandingSound(){
		if(SingletonManager.Instance.levelController.currentLevelState== LevelController.LevelState.playing)
			SingletonManager.Instance.audioManager.Play(groundClip, transform.position, groundVolume);
	}

	/// <summary>
	/// Losing only mutes the engine; the source remains, and Update still replays it while isActive
	/// is true.
	/// </summary>
	void DestroySoundEngine(){
		engineAudioSource.volume = 0;
	}

	public void PlayExplodeCar(){
		SingletonManager.Instance.audioManager.Play(explodeClip, transform.position, explodeVolume);
	}

	public void PlayHitCar(){
		if(isActive)
			SingletonManager.Instance.audioManager.Play(hitClip, transform.position, hitVolume);
	}

	/// <summary>
	/// With a duration, the burst always plays and the removal coroutine is restarted, so the loop
	/// lasts duration seconds from this call. Without a duration, the burst plays only when no loop
	/// is running, and the loop stays until a timed call removes it. The coroutine is started by
	/// name so StopCoroutine can cancel the pending one.
	/// </summary>
	public void PlayNitroSound(float duration = 0){

		if (duration>0) {
			SingletonManager.Instance.audioManager.Play(nitroExplode, transform.position, false);
			StopCoroutine("DestroyNitroSound");
			StartCoroutine("DestroyNitroSound",duration);
		} else if(!hasNitro){
			SingletonManager.Instance.audioManager.Play(nitroExplode, transform.position, false);
		}

		if (!hasNitro) {
			nitroAudioSource = SingletonManager.Instance.audioManager.Play(nitroEffect, transform.position,true);
		}
		hasNitro = true; 
	}

	/// <summary>
	/// After the wait, it destroys the loop's object and clears hasNitro, so the next
	/// PlayNitroSound creates a fresh loop.
	/// </summary>
	public IEnumerator DestroyNitroSound(float duration = 0)
	{
		yield return new WaitForSeconds(duration);
		DestroyImmediate(nitroAudioSource.gameObject);
		hasNitro = false;
	}

	void RestartSound(){
		isActive = true;
	}
	
	void PauseSound(){
		isActive = false;
	}
}
