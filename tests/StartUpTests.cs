/*
 * Replaces the default boot with the splash scene, stepping the engine for up to 5 seconds of game
 * time until a scene loads. Each change of the loading bar is logged with the singleton it points
 * to, and the gameDataLoaded event is logged when it fires, giving the test one ordered record.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartUpTests : GameTest
{
	readonly List<string> initOrder = new List<string>();
	UISplashScreen splash;

	protected override void Boot()
	{
		splash = SplashScene.Build();
		UISplashScreen.gameDataLoaded += OnGameDataLoaded;
		float bar = 0f;
		while (loadedScene == null && Time.time < 5f)
		{
			Engine.Step();
			if (splash.LoadingBarSlider.value != bar)
			{
				bar = splash.LoadingBarSlider.value;
				// Bar value n names child n-1, so 3 logs the third singleton as "ObjectPool 3".
				initOrder.Add(splash.SingletonsParent.transform.GetChild((int)bar - 1).gameObject.name + " " + bar);
			}
		}
		// The handler is static, so it is detached once booting ends.
		UISplashScreen.gameDataLoaded -= OnGameDataLoaded;
	}

	void OnGameDataLoaded()
	{
		initOrder.Add("gameDataLoaded");
	}

	[Fact]
	public void SplashInitialisesEverySingletonInOrderThenLoadsMainMenu()
	{
		Assert.Equal(new[] { "GameDataManager 1", "AudioManager 2", "ObjectPool 3", "DronesDataManager 4", "SpritesManager 5",
			"ResourceManager 6", "ProgressionManager 7", "GameManager 8", "UISystem 9", "LevelLoader 10", "gameDataLoaded" }, initOrder);
		Assert.Equal("MainMenu", loadedScene);
		Assert.True(ProgressionManager.Instance.initialized);
	}
}
