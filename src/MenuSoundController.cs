/*
 * Creates a looping music source in Awake, sets its volume from DataController in Start, and
 * follows later volume changes through the musicVolumeChanged event while enabled.
 */
using System.Collections.Generic;
using UnityEngine;

// Menu audio (also the race results): the music loop and one pooled AudioSource per UI sound, at
// the saved volumes.
public class MenuSoundController : MonoBehaviour
{
	public static MenuSoundController instance;

	private AudioSource music;

	private Dictionary<AudioType, AudioSource> pool = new Dictionary<AudioType, AudioSource>();

	private void Awake()
	{
		instance = this;
		music = gameObject.AddComponent<AudioSource>();
		music.loop = true;
	}

	private void Start()
	{
		musicVolumeChanged(DataController.instance.musicVolume);
		music.Play();
	}

	private void OnEnable()
	{
		DataController.musicVolumeChanged += musicVolumeChanged;
	}

	private void OnDisable()
	{
		DataController.musicVolumeChanged -= musicVolumeChanged;
	}

	public void musicVolumeChanged(float volume)
	{
		music.volume = volume;
	}

	public void playFromPool(AudioType type)
	{
		AudioSource source;
		// The first request for a sound type adds a new AudioSource to this object, and later
		// requests reuse it.
		if (!pool.TryGetValue(type, out source))
		{
			source = gameObject.AddComponent<AudioSource>();
			pool[type] = source;
		}
		// Volume is read on each play, so a changed sfx setting applies from the next sound.
		source.volume = DataController.instance.sfxVolume;
		source.Play();
	}
}
