/*
 * Animates the XP bar and level label from ProgressionManager. Refresh copies level and XP
 * straight into the bar; it runs on enable or start once the manager is initialized, and again on
 * virtual storage init. Each XP update plays a looping tick sound and tweens the bar over two
 * seconds. Within the same level it goes straight to the new XP. On a level change it fills to the
 * old maximum, then OnLevelChange climbs from zero to the new XP under the new maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIXPBarScript : MonoBehaviour 
{
	public Slider XPBar;
	public Text LevelText;

	private int currLevel;
	private int currLevelXP;
	private int nextLevelXP;

	private int newCurrXPBuffer;
	private int newNextLevelXPBuffer;

	AudioSource source;

	void OnEnable()
	{
		ProgressionManager.updateXPPoints += HandleupdateXPPoints;
		VELTERELVirtualStorage.VirtualStorage.onVirtualStorageInit += VirtualStorage_onVirtualStorageInit;

		if(ProgressionManager.Instance.initialized)
		{
			Refresh();
		}

	}

	void OnDisable()
	{
		ProgressionManager.updateXPPoints -= HandleupdateXPPoints;
		VELTERELVirtualStorage.VirtualStorage.onVirtualStorageInit -= VirtualStorage_onVirtualStorageInit;
		AudioManager.Instance.StopAudioSource(source, 0.5f);
		source = null;
	}

	void VirtualStorage_onVirtualStorageInit()
	{
		Refresh();
	}

	void HandleupdateXPPoints()
	{
		newCurrXPBuffer = ProgressionManager.Instance.CurrLevelXP;
		newNextLevelXPBuffer = ProgressionManager.Instance.NextLevelXP;

		// Any tick sound still playing from an earlier update is stopped before a new one starts.
		AudioManager.Instance.StopAudioSource(source, 0.1f);
		source = null;
		source = AudioManager.Instance.PlayAudioClip("TickSFX", 0.15f, true, false, LeanTweenType.linear);

		// A changed next-level threshold is treated as a level-up; e.g. old max 100, new 150: the
		// bar fills to 100, resets, then climbs to the new XP.
		if(nextLevelXP != newNextLevelXPBuffer)
		{
			LeanTween.value(gameObject, SetXPBarValue, XPBar.value, nextLevelXP, 2f).setOnComplete(OnLevelChange);
		}
		else
		{
			LeanTween.value(gameObject, SetXPBarValue, XPBar.value, newCurrXPBuffer, 2f)
				.setOnComplete(() => {AudioManager.Instance.StopAudioSource(source, 0.5f);
					source = null;});
		}
	}

	void SetXPBarValue(float value)
	{
		XPBar.value = value;
	}

	void OnLevelChange()
	{
		currLevel = ProgressionManager.Instance.CurrLevel;
		LevelText.text = currLevel.ToString();
		// Buffered values become current, so the next update compares against the new threshold.
		currLevelXP = newCurrXPBuffer;
		nextLevelXP = newNextLevelXPBuffer;

		XPBar.minValue = 0;
		XPBar.maxValue = newNextLevelXPBuffer;
		XPBar.value = XPBar.minValue;

		LeanTween.value(gameObject, SetXPBarValue, 0, ProgressionManager.Instance.CurrLevelXP, 2f).setOnComplete(() => {
			AudioManager.Instance.StopAudioSource(source, 0.1f);
			source = null;
		});
	}

	void Start () 
	{
		if(ProgressionManager.Instance.initialized)
		{
			Refresh();
		}
	}

	void Refresh()
	{
		currLevel = ProgressionManager.Instance.CurrLevel;
		currLevelXP = ProgressionManager.Instance.CurrLevelXP;
		nextLevelXP = ProgressionManager.Instance.NextLevelXP;
		
		XPBar.minValue = 0;
		XPBar.maxValue = nextLevelXP;
		XPBar.value = currLevelXP;
		LevelText.text = currLevel.ToString();
	}
	
}
