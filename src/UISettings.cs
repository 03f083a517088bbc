/*
 * Binds the settings menu's sliders and toggles to PlayerPrefs and the shared audio mixer.
 * OnEnable loads saved values into the controls and the mixer, and the setters push slider values
 * to mixer groups. SaveSettings writes every control back to PlayerPrefs, then raises
 * settingsChanged so listeners can reread them. Closing the menu saves before returning the object
 * to the pool.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class UISettings : MonoBehaviour {

	public Slider musicControl;
	public Slider soundEffectControl;
	public Slider SensitivitySlider;
	public Toggle muteToggle;
    public Toggle invertYToggle;

	AudioMixer masterMixer;
	
	/// <summary>
	/// Raised at the end of every SaveSettings call, after PlayerPrefs.Save.
	/// </summary>
	public static event Action settingsChanged;

    void Awake()
	{
		masterMixer = AudioManager.Instance.masterMixer;
	}

	void OnEnable()
	{
        InitSensitivity();
        InitInvertToggle();
        InitSound();
    }

    void InitInvertToggle()
    {
        if (PlayerPrefs.GetInt("InvertY", 0) == 1)
        {
            invertYToggle.isOn = true;
        }
        else
        {
            invertYToggle.isOn = false;
        }
    }

    void InitSensitivity()
    {
        SensitivitySlider.value = PlayerPrefs.GetFloat("ControlSensitivity", 1f);
    }

	void InitSound()
	{
		float m = PlayerPrefs.GetFloat("MusicVolume", 0f);
		float s = PlayerPrefs.GetFloat("SFXVolume", 0f);

		musicControl.value = m;
		soundEffectControl.value = s;

		SetMusicVolume(m);
		SetSoundEffectsVolume(s);

		int mute = PlayerPrefs.GetInt("MuteToggle", 0);
		muteToggle.isOn = mute == 1;
		// Mute overrides the master group: a saved 1 sets it to -80, anything else to 0,
		// independent of the music and effects levels.
		masterMixer.SetFloat("masterVol", ((mute == 1) ? -80f : 0f));
	}

	public void SetMusicVolume(float vol)
	{
		// A slider value of exactly -40 is pushed down to -80, so the bottom of the slider
		// silences the group; any other value passes straight through.
		if(vol == -40f)
		{
			masterMixer.SetFloat("musicVol", -80f);
		}
		else
		{
			masterMixer.SetFloat("musicVol", vol);
		}
	}

	public void SetSoundEffectsVolume(float vol)
	{
		if(vol == -40f)
		{
			masterMixer.SetFloat("sfxVol", -80f);
		}
		else
		{
			masterMixer.SetFloat("sfxVol", vol);
		}
	}

	public void SetSoundOnOff(Toggle tg)
	{
		// A checked toggle mutes (-80) and an unchecked one restores 0; the new state is saved at
		// once.
		if(tg.isOn)
		{
			masterMixer.SetFloat("masterVol", -80f);
		}
		else
		{
			masterMixer.SetFloat("masterVol", 0f);
		}
		SaveSettings();
	}

	public void CloseMenu()
	{
		SaveSettings();
		ObjectPool.Instance.ReturnItemToPool(gameObject);
	}

	public void SaveSettings()
	{
		PlayerPrefs.SetFloat("MusicVolume", musicControl.value);
		PlayerPrefs.SetFloat("SFXVolume", soundEffectControl.value);
		PlayerPrefs.SetFloat("ControlSensitivity", SensitivitySlider.value);

		PlayerPrefs.SetInt("MuteToggle", muteToggle.isOn ? 1 : 0);
        PlayerPrefs.SetInt("InvertY", invertYToggle.isOn ? 1 : 0);

        PlayerPrefs.Save();

        if(settingsChanged != null)
        {
        	settingsChanged();
        }
	}

	public void OpenCredits()
	{
		ObjectPool.Instance.GetItemFromPool(Tags.GameTags.UI, "UI_Credits");
	}

}
