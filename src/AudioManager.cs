/*
 * Plays a clip chosen by name on a new AudioSource added to this manager's own object, and can
 * fade it in with a tween. It fades a source out before stopping and removing it. Init only
 * unregisters the object from the splash screen and reports done at once.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : VELTEREL_DR_Singleton<AudioManager>, IInitCallBack
{
	public AudioMixer masterMixer;
	public AudioClip[] clips;

	private const float fadeInTime = 0.5f;

	public void Init(Action done)
	{
		UISplashScreen.UnRegisterSingleton(gameObject);
		done();
	}

	public AudioSource PlayAudioClip(string clipID, float volume, bool loop, bool fadeIn, LeanTweenType fadeEase)
	{
		AudioSource source = gameObject.AddComponent<AudioSource>();
		// Array.Find gives null for an unknown clipID, so the source then plays with no clip.
		source.clip = Array.Find(clips, c => c.name == clipID);
		source.loop = loop;
		// With fadeIn the source starts silent, and the tween raises it to volume over fadeInTime
		// (0.5 s) along fadeEase.
		source.volume = fadeIn ? 0f : volume;
		source.Play();
		if (fadeIn)
		{
			LeanTween.value(gameObject, v => source.volume = v, 0f, volume, fadeInTime).setEase(fadeEase);
		}
		return source;
	}

	/// <summary>
	/// Fades the source out, then stops and removes it; a null source is ignored.
	/// </summary>
	public void StopAudioSource(AudioSource source, float fadeTime)
	{
		if (source == null)
		{
			return;
		}
		// The fade starts from the source's current volume, so a source that is still fading in
		// fades out from where it has got to.
		LeanTween.value(gameObject, v => source.volume = v, source.volume, 0f, fadeTime).setOnComplete(() =>
		{
			source.Stop();
			Destroy(source);
		});
	}
}
