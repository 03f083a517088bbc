/*
 * Tests the settings panel and the starter pack offer through pooled UI objects built in code.
 * Settings tests set slider and toggle values, call the panel's setters and check the audio mixer
 * and the values saved to PlayerPrefs across close and reopen. Starter pack tests write a
 * timestamp to PlayerPrefs, build buttons and menus, then check the countdown text and colour, the
 * analytics event, expiry, the purchase check, the closing confirmation and the drone compare
 * bars.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using VELTERELVirtualStorage;
using Xunit;

public class SettingsTests : GameTest
{
	readonly UISettings panel;
	readonly Slider music, sfx, sensitivity;
	readonly Toggle mute, invertY;

	public SettingsTests()
	{
		panel = AddToPool<UISettings>("UI_Settings");
		// The panel's controls are assigned before Open takes the panel from the pool.
		panel.musicControl = music = New<Slider>();
		panel.soundEffectControl = sfx = New<Slider>();
		panel.SensitivitySlider = sensitivity = New<Slider>();
		panel.muteToggle = mute = New<Toggle>();
		panel.invertYToggle = invertY = New<Toggle>();
		Open();
	}

	static T New<T>() where T : Component
	{
		return new GameObject().AddComponent<T>();
	}

	static float Mixer(string name)
	{
		// The return value of GetFloat is ignored, so a missing parameter reads as 0.
		AudioManager.Instance.masterMixer.GetFloat(name, out float value);
		return value;
	}

	static void Open()
	{
		ObjectPool.Instance.GetItemFromPool(Tags.GameTags.UI, "UI_Settings");
	}

	[Fact]
	public void SavedOnCloseAndShownOnReopen()
	{
		GameObject credits = AddToPool<CanvasGroup>("UI_Credits").gameObject;
		music.value = -10f;
		// The slider value and the setter are both set, as the mixer changes only when the setter
		// is called.
		panel.SetMusicVolume(-10f);
		sfx.value = -20f;
		panel.SetSoundEffectsVolume(-20f);
		sensitivity.value = 1.5f;
		invertY.isOn = true;
		float seen = 0f;
		Action changed = () => seen = PlayerPrefs.GetFloat("ControlSensitivity");
		// When the event fires, the sensitivity of 1.5 can already be read back from PlayerPrefs,
		// so the panel saves before it raises the event.
		UISettings.settingsChanged += changed;
		panel.CloseMenu();
		UISettings.settingsChanged -= changed;
		Assert.Equal((1.5f, false), (seen, panel.gameObject.activeSelf));
		// Cleared so that only the saved values can bring them back.
		music.value = sfx.value = sensitivity.value = 0f;
		invertY.isOn = false;
		panel.SetMusicVolume(0f);
		panel.SetSoundEffectsVolume(0f);
		Open();
		Assert.Equal(new[] { -10f, -20f, 1.5f }, new[] { music.value, sfx.value, sensitivity.value });
		Assert.True(invertY.isOn);
		// Music and effects reach the mixer as their slider values, and the master level stays at
		// 0 while sound is on.
		Assert.Equal(new[] { -10f, -20f, 0f }, new[] { Mixer("musicVol"), Mixer("sfxVol"), Mixer("masterVol") });
		panel.OpenCredits();
		Assert.True(credits.activeSelf);
	}

	[Fact]
	public void MuteIsMinus80AndKept()
	{
		mute.isOn = true;
		panel.SetSoundOnOff(mute);
		// Muting sets the master level to -80, and the mute survives closing and reopening.
		Assert.Equal(-80f, Mixer("masterVol"));
		panel.CloseMenu();
		mute.isOn = false;
		Open();
		Assert.Equal((true, -80f), (mute.isOn, Mixer("masterVol")));
		mute.isOn = false;
		panel.SetSoundOnOff(mute);
		// Unmuting brings the master level back to 0.
		Assert.Equal(0f, Mixer("masterVol"));
	}

	[Fact]
	public void Minus40IsMinus80AlsoOnReopen()
	{
		music.value = sfx.value = -40f;
		panel.SetMusicVolume(-40f);
		panel.SetSoundEffectsVolume(-40f);
		// A slider at -40 sets the mixer to -80, and reopening gives the same result.
		Assert.Equal(new[] { -80f, -80f }, new[] { Mixer("musicVol"), Mixer("sfxVol") });
		panel.CloseMenu();
		Open();
		Assert.Equal(new[] { -80f, -80f }, new[] { Mixer("musicVol"), Mixer("sfxVol") });
	}
}

public class StarterPackTests : GameTest
{
	static void SaveStamp(double seconds)
	{
		// The stamp is UtcNow shifted by the given seconds and stored as the string of
		// DateTime.ToBinary.
		PlayerPrefs.SetString("StarterPackTimerStamp", DateTime.UtcNow.AddSeconds(seconds).ToBinary().ToString());
	}

	static UIStarterPackMenu Menu()
	{
		UIStarterPackMenu menu = AddToPool<UIStarterPackMenu>("UI_StarterPackMenu");
		menu.TimerText = NewText();
		menu.MsgText = NewText();
		return menu;
	}

	static UIStarterPackButton Button()
	{
		GameObject go = new GameObject("StarterPackButton");
		go.SetActive(false);
		UIStarterPackButton button = go.AddComponent<UIStarterPackButton>();
		button.TimerText = NewText();
		go.SetActive(true);
		return button;
	}

	[Fact]
	public void CountdownFromSavedStampThenClick()
	{
		// Twenty hours minus half a second ago leaves 4:00:00.5 of a 24-hour window, which the
		// button shows as 04:00:00.
		SaveStamp(-20 * 3600 + 0.5);
		ResourceManager.Instance.GiveCash(250);
		ResourceManager.Instance.GiveGold(7);
		ProgressionManager.Instance.GiveXP(100);
		UIStarterPackMenu menu = Menu();
		UIStarterPackButton button = Button();
		Assert.Equal("04:00:00", button.TimerText.text);
		// An orange colour while hours remain.
		Assert.Equal((Color)new Color32(255, 128, 0, 255), button.TimerText.color);
		button.StarterPackOpenedManually();
		GameManager.Instance.OpenStarterPackMenu(string.Empty);
		var (name, data) = Analytics.sentEvents.Last();
		Assert.Equal("Starter Pack Clicked", name);
		// 100 XP gives player level 2, and the cash and gold match the amounts just given.
		Assert.Equal(new object[] { 2, 250, 7 }, new[] { data["Player Level"], data["Player Current Cash"], data["Player Current Gold"] });
		Assert.Equal(("** SAVE 60% **", "04:00:00"), (menu.MsgText.text, menu.TimerText.text));
		menu.CloseMenu();
		Assert.False(menu.gameObject.activeSelf);
	}

	[Fact]
	public void HiddenWhenBought()
	{
		UIStarterPackButton button = Button();
		Assert.True(button.gameObject.activeSelf);
		VirtualStorage.GiveItem("velterel_dr_starter_pack", 1);
		Assert.False(button.gameObject.activeSelf);
		button.gameObject.SetActive(true);
		Assert.False(button.gameObject.activeSelf);
	}

	[Fact]
	public void ExpiryOpensLastChanceOnce()
	{
		// Only half a second of the 24 hours is left when the buttons start.
		SaveStamp(-86400 + 0.5);
		UIStarterPackMenu menu = Menu();
		Menu();
		// Two buttons counting at once: only the first to reach zero opens the menu.
		UIStarterPackButton first = Button(), second = Button();
		// A real sleep, because the countdown runs against the wall clock from the saved stamp,
		// not against engine time.
		System.Threading.Thread.Sleep(600);
		Assert.True(Engine.RunUntil(() => menu.MsgText.color == Color.yellow, 3f));
		Assert.Equal("** LAST CHANCE TO BUY **", menu.MsgText.text);
		// GetComponentsInChildren skips inactive objects by default, so only one of the two pooled
		// menus was opened.
		Assert.Single(ObjectPool.Instance.GetComponentsInChildren<UIStarterPackMenu>());
		Assert.False(first.gameObject.activeSelf || second.gameObject.activeSelf);
		// At zero, both buttons hide and the first shows 00:00:00 in red.
		Assert.Equal(("00:00:00", Color.red), (first.TimerText.text, first.TimerText.color));
	}

	[Fact]
	public void LastChanceClosesOnlyOnYes()
	{
		// 90000 seconds is 25 hours, so the offer has already expired when the menu opens.
		SaveStamp(-90000);
		UIStarterPackMenu menu = Menu();
		UIConfirmPopUp popUp = AddToPool<UIConfirmPopUp>("UI_ConfirmPopUp");
		popUp.TitleText = NewText();
		popUp.MsgText = NewText();
		GameManager.Instance.OpenStarterPackMenu(string.Empty);
		menu.CloseMenu();
		Assert.Equal("ARE YOU SURE?", popUp.TitleText.text);
		// No closes only the pop-up and leaves the menu open.
		popUp.NoButton();
		Assert.Equal((true, false), (menu.gameObject.activeSelf, popUp.gameObject.activeSelf));
		menu.CloseMenu();
		popUp.YesButton();
		Assert.False(menu.gameObject.activeSelf);
	}

	static UISliderParamReferenceAdjuster Adjuster(Component menu)
	{
		// Each adjuster gets two sliders with an Image on the fill, whose colour AssertBars reads.
		UISliderParamReferenceAdjuster adjuster = menu.gameObject.AddComponent<UISliderParamReferenceAdjuster>();
		adjuster.UpperSlider = Bar();
		adjuster.LowerSlider = Bar();
		return adjuster;
	}

	static Slider Bar()
	{
		Slider slider = new GameObject("Bar").AddComponent<Slider>();
		slider.fillRect = new GameObject("Fill").AddComponent<RectTransform>();
		slider.fillRect.gameObject.AddComponent<Image>();
		return slider;
	}

	static void AssertBars(UISliderParamReferenceAdjuster bars, float upper, float lower)
	{
		Slider up = bars.UpperSlider, low = bars.LowerSlider;
		Color Fill(Slider s) => s.fillRect.gameObject.GetComponent<Image>().color;
		// The upper bar must be filled green and the lower bar blue.
		Assert.Equal((upper, Color.green, lower, Color.blue), (up.value, Fill(up), low.value, Fill(low)));
	}

	[Fact]
	public void DroneCompareAgainstOrca()
	{
		CurrentGame.currSelectedDrone = "scout";
		UIStarterPackMenu menu = Menu();
		UIDroneCompare compare = AddToPool<UIDroneCompare>("UI_DroneCompareMenu");
		compare.PowerAdjuster = Adjuster(compare);
		compare.HandlingAdjuster = Adjuster(compare);
		compare.AerodynamicsAdjuster = Adjuster(compare);
		GameManager.Instance.OpenStarterPackMenu(string.Empty);
		menu.OpenDroneCompareMenu();
		// Scout, the selected drone, fills the upper bars and the orca the lower ones: power 40
		// against 80, handling 50 against 70, aerodynamics 30 against 60.
		AssertBars(compare.PowerAdjuster, 40f, 80f);
		AssertBars(compare.HandlingAdjuster, 50f, 70f);
		AssertBars(compare.AerodynamicsAdjuster, 30f, 60f);
	}
}
