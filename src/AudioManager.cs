using UnityEngine;

/// <summary>
/// Plays the game's sounds and music. One instance lives across scene loads and registers itself
/// in SingletonManager; every sound gets its own object named "Audio: " + clip name.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public AudioClip musicClip;
	public float musicVolume = 1f;

	private AudioSource musicSource;
	private bool soundOn = true;
	private bool sourceMusicBegan;

	void Awake ()
	{
		if (SingletonManager.Instance.audioManager != null && SingletonManager.Instance.audioManager != this)
		{
			Destroy (gameObject);
			return;
		}
		SingletonManager.Instance.audioManager = this;
		soundOn = SingletonManager.Instance.IsSoundEnabled == 1;
		DontDestroyOnLoad (gameObject);
	}

	public AudioSource Play (AudioClip clip, Vector3 position, bool loop)
	{
		return Play (clip, position, 1f, 1f, loop);
	}

	public AudioSource Play (AudioClip clip, Vector3 position, float volume, bool loop = false)
	{
		return Play (clip, position, volume, 1f, loop);
	}

	public AudioSource Play (AudioClip clip, Transform emitter, float volume, bool loop)
	{
		AudioSource source = Play (clip, emitter.position, volume, 1f, loop);
		source.transform.parent = emitter;
		return source;
	}

	public AudioSource Play (AudioClip clip, Vector3 position, float volume, float pitch, bool loop)
	{
		GameObject go = new GameObject ("Audio: " + clip.name);
		go.transform.position = position;
		AudioSource source = go.AddComponent<AudioSource> ();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.loop = loop;
		source.mute = !soundOn;
		source.Play ();
		if (!loop)
			Destroy (go, clip.length);
		return source;
	}

	public void PlayMusic (bool loop)
	{
		if (musicSource == null)
		{
			musicSource = Play (musicClip, transform, musicVolume, loop);
		} else
		{
			musicSource.loop = loop;
			musicSource.Play ();
		}
	}

	public bool SourceMusicBegan {
		get { return sourceMusicBegan; }
		set { sourceMusicBegan = value; }
	}

	/// <summary>
	/// Turns the sound off when forceOff is set, otherwise toggles it; the music follows when
	/// withMusic is set. Returns whether the sound is on now.
	/// </summary>
	public bool SwitchOnOffMusic (bool forceOff, bool withMusic)
	{
		soundOn = !forceOff && !soundOn;
		foreach (AudioSource source in FindObjectsOfType<AudioSource> ())
		{
			if (withMusic || source != musicSource)
				source.mute = !soundOn;
		}
		if (soundOn && withMusic && !sourceMusicBegan)
		{
			sourceMusicBegan = true;
			PlayMusic (true);
		}
		return soundOn;
	}

	public void SwitchSoundSprites (GameObject on, GameObject off)
	{
		on.SetActive (soundOn);
		off.SetActive (!soundOn);
	}

	/// <summary>
	/// Mutes the sources that a newly loaded scene brings while the sound is off.
	/// </summary>
	public void SceneNeedsMute ()
	{
		if (!soundOn)
			SwitchOnOffMusic (true, true);
	}
}
