/*
 * Keeps one looping engine source created in Awake and a pool of sources filled by sound type on
 * first use. Pool sounds take the current sfx volume and the shared pool pitch, which slow motion
 * halves. Engine fades run as one coroutine named FadeCarEngine, and every engine start, stop or
 * new fade cancels it first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Race audio: the engine loop and one pooled AudioSource per sound, at the saved sfx volume.
public class SoundController : MonoBehaviour
{
	public static SoundController instance;

	public AudioSource audioCarEngine;

	private Dictionary<AudioType, AudioSource> pool = new Dictionary<AudioType, AudioSource>();

	private float poolPitch = 1f;

	private void Awake()
	{
		instance = this;
		audioCarEngine = gameObject.AddComponent<AudioSource>();
		audioCarEngine.loop = true;
	}

	private void OnEnable()
	{
		DataController.sfxVolumeChanged += sfxVolumeChanged;
	}

	private void OnDisable()
	{
		DataController.sfxVolumeChanged -= sfxVolumeChanged;
	}

	private void sfxVolumeChanged(float volume)
	{
		// Volume changes reach the engine only while it plays; a stopped engine gets its volume
		// again when it is started.
		if (audioCarEngine.isPlaying)
		{
			audioCarEngine.volume = volume;
		}
	}

	// restart: start the sound again when it is still playing (near passes come in quick runs).
	public void playFromPool(AudioType type, bool restart)
	{
		AudioSource source;
		if (!pool.TryGetValue(type, out source))
		{
			source = gameObject.AddComponent<AudioSource>();
			pool[type] = source;
		}
		if (source.isPlaying && !restart)
		{
			return;
		}
		source.volume = DataController.instance.sfxVolume;
		// New plays pick up the slow-motion pitch even when the source was created during slow
		// motion.
		source.pitch = poolPitch;
		source.Play();
	}

	public void StopFromPool(AudioType type)
	{
		AudioSource source;
		if (pool.TryGetValue(type, out source))
		{
			source.Stop();
		}
	}

	public void startCarEngineSound()
	{
		StopCoroutine("FadeCarEngine");
		audioCarEngine.volume = DataController.instance.sfxVolume;
		audioCarEngine.Play();
	}

	public void stopCarEngineSound()
	{
		StopCoroutine("FadeCarEngine");
		audioCarEngine.Stop();
	}

	public void StopCarEngine()
	{
		stopCarEngineSound();
		// Unlike stopCarEngineSound, this also zeroes the volume, so a later fade-in starts from
		// silence.
		audioCarEngine.volume = 0f;
	}

	public void setCarEngineSoundPitch(float pitch)
	{
		audioCarEngine.pitch = pitch;
	}

	public void fadeOutCarEngineVolume()
	{
		StopCoroutine("FadeCarEngine");
		StartCoroutine("FadeCarEngine", 0f);
	}

	public void fadeInCarEngineVolume()
	{
		StopCoroutine("FadeCarEngine");
		StartCoroutine("FadeCarEngine", DataController.instance.sfxVolume);
	}

	// Fades over half a second of real time, since tutorials fade while the game is frozen.
	private IEnumerator FadeCarEngine(float target)
	{
		float from = audioCarEngine.volume;
		// Example: fading from 1 to 0, after 0.25 s of real time the volume is 0.5; the loop ends
		// before t reaches 0.5, so the line after it sets the exact target.
		for (float t = 0f; t < 0.5f; t += Time.unscaledDeltaTime)
		{
			audioCarEngine.volume = Mathf.Lerp(from, target, t / 0.5f);
			yield return null;
		}
		audioCarEngine.volume = target;
	}

	public void slowDownAudio()
	{
		SetPoolPitch(0.5f);
	}

	public void endSlowDownAudio()
	{
		SetPoolPitch(1f);
	}

	private void SetPoolPitch(float pitch)
	{
		poolPitch = pitch;
		// Sources already playing are retuned too, not only later plays.
		foreach (AudioSource source in pool.Values)
		{
			source.pitch = pitch;
		}
	}

	public void GameStartAndOver(bool start)
	{
		if (start)
		{
			startCarEngineSound();
		}
		else
		{
			fadeOutCarEngineVolume();
		}
	}
}
