/*
 * Tests the cheat menu's cash field, XP levelling, the XP bar's animated fill and the tutorial's
 * control picker and prompt, all driven by GameTest's Engine stepping. The assertions assume each
 * test begins with zero cash and level 1 with no XP, read back through the ResourceManager and
 * ProgressionManager singletons.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CheatMenuTests : GameTest
{
	/// <summary>
	/// xUnit builds a new class instance per test, so each test gets its own menu.
	/// </summary>
	readonly UITempCheaterMenu menu = new GameObject("UITempCheaterMenu").AddComponent<UITempCheaterMenu>();

	public CheatMenuTests()
	{
		// TypeCash reads cashField, so it must be wired before any test runs.
		menu.cashField = new GameObject("Cash").AddComponent<InputField>();
	}

	void TypeCash(string text)
	{
		menu.cashField.text = text;
		menu.GiveCash();
	}

	[Fact]
	public void TypedCashIsGivenThenTaken()
	{
		TypeCash("250");
		Assert.Equal(250, ResourceManager.Instance.Cash);
		// Negative text subtracts: 250 - 100 leaves 150.
		TypeCash("-100");
		Assert.Equal(150, ResourceManager.Instance.Cash);
	}

	[Fact]
	public void ZeroOrUnparsableTextLeavesTheBalance()
	{
		TypeCash("40");
		// Zero, non-numeric and empty text must each leave the 40 untouched.
		foreach (string text in new[] { "0", "abc", "" })
		{
			TypeCash(text);
			Assert.Equal(40, ResourceManager.Instance.Cash);
		}
	}

	[Fact]
	public void NextLevelStartsAtLevelTimes100Xp()
	{
		// Trace: 99 of 100 stays level 1; one more reaches 100, giving level 2 at 0 XP needing
		// 200; 200 more gives level 3 needing 300.
		ProgressionManager p = ProgressionManager.Instance;
		p.GiveXP(99);
		Assert.Equal((1, 99, 100), (p.CurrLevel, p.CurrLevelXP, p.NextLevelXP));
		p.GiveXP(1);
		Assert.Equal((2, 0, 200), (p.CurrLevel, p.CurrLevelXP, p.NextLevelXP));
		p.GiveXP(200);
		Assert.Equal((3, 0, 300), (p.CurrLevel, p.CurrLevelXP, p.NextLevelXP));
	}
}

public class XPBarTests : GameTest
{
	[Fact]
	public void GainThatLevelsUpShowsTheNewLevelAndStopsTheTick()
	{
		GameObject go = new GameObject("UIXPBar");
		// Unity delays Awake and OnEnable on an inactive object, so the bar starts only after its
		// Slider and Text are assigned.
		go.SetActive(false);
		UIXPBarScript bar = go.AddComponent<UIXPBarScript>();
		bar.XPBar = new GameObject("XPBar").AddComponent<Slider>();
		bar.LevelText = NewText();
		go.SetActive(true);
		Engine.Step();
		Assert.Equal(("1", 100f), (bar.LevelText.text, bar.XPBar.maxValue));

		// 150 XP should fill the first 100, switch to level 2, then settle at 50 of 200 while a
		// looping tick plays.
		ProgressionManager.Instance.GiveXP(150);
		AudioSource tick = AudioManager.Instance.GetComponent<AudioSource>();
		Assert.True(tick.isPlaying && tick.loop && tick.clip.name == "TickSFX");
		Engine.Run(1f);
		Assert.InRange(bar.XPBar.value, 1f, 99f);
		Assert.Equal("1", bar.LevelText.text);
		Assert.True(Engine.RunUntil(() => bar.LevelText.text == "2", 1.1f));
		Assert.Equal(200f, bar.XPBar.maxValue);
		// Unity's == reports true once the AudioSource is destroyed, so this waits for the tick to
		// be removed.
		Assert.True(Engine.RunUntil(() => tick == null, 2.5f));
		Assert.Equal(50f, bar.XPBar.value);
		Assert.False(tick.isPlaying);
	}
}

public class TutorialTests : GameTest, IDisposable
{
	int paused;
	readonly List<GameControlType> resumedWith = new List<GameControlType>();

	public TutorialTests()
	{
		// The events are static, so Dispose must detach them or later tests would keep counting.
		GameManager.pauseGame += Paused;
		GameManager.resumeGame += Resumed;
	}

	public void Dispose()
	{
		GameManager.pauseGame -= Paused;
		GameManager.resumeGame -= Resumed;
	}

	void Paused()
	{
		paused++;
	}

	void Resumed()
	{
		// Records the control type at resume time, proving it was saved before resuming.
		resumedWith.Add(GameManager.Instance.ControlType);
	}

	static T Open<T>(string name) where T : Component
	{
		return ObjectPool.Instance.GetItemFromPool(Tags.GameTags.UI, name).GetComponent<T>();
	}

	[Fact]
	public void ChoosingAControlSavesItResumesAndReturnsThePicker()
	{
		AddToPool<UITutorialControlSelector>("UI_TutorialControlSelector");
		UITutorialControlSelector picker = Open<UITutorialControlSelector>("UI_TutorialControlSelector");
		picker.Initialize();
		Assert.Equal(1, paused);
		Assert.Empty(resumedWith);
		picker.SelectJoystickControls();
		Assert.False(picker.gameObject.activeSelf);
		// The deactivated picker has gone back to the pool and is fetched again here.
		picker = Open<UITutorialControlSelector>("UI_TutorialControlSelector");
		picker.Initialize();
		picker.SelectTiltControls();
		Assert.False(picker.gameObject.activeSelf);
		Assert.Equal(2, paused);
		Assert.Equal(new[] { GameControlType.TouchJoystick, GameControlType.Accelerometer }, resumedWith);
		Assert.Equal(GameControlType.Accelerometer, GameManager.Instance.ControlType);
	}

	[Fact]
	public void OkReturnsThePromptThenResumesAfterTheThreeSecondCount()
	{
		AddToPool<UITutorial>("UI_Tutorial");
		UITutorial prompt = Open<UITutorial>("UI_Tutorial");
		prompt.OkButton();
		Assert.False(prompt.gameObject.activeSelf);
		// Resume must come between 2.9 and 3.1 seconds.
		Engine.Run(2.9f);
		Assert.Empty(resumedWith);
		Assert.True(Engine.RunUntil(() => resumedWith.Count == 1, 0.2f));
	}
}
