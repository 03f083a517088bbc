// The start: runs the splash scene frame by frame until LevelLoader has loaded MainMenu, printing
// each step of the loading bar and the scene loaded.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static int Main()
	{
		string loadedScene = null;
		SceneManager.sceneLoaded += (scene, mode) => loadedScene = scene.name;
		UISplashScreen splash = SplashScene.Build();
		Slider bar = splash.LoadingBarSlider;
		float shown = bar.value;
		while (loadedScene == null && Time.time < 30f)
		{
			Engine.Step();
			if (bar.value != shown)
			{
				shown = bar.value;
				Console.WriteLine("Loading {0}/{1}: {2}", shown, bar.maxValue, splash.SingletonsParent.transform.GetChild((int)shown - 1).gameObject.name);
			}
		}
		Console.WriteLine(loadedScene == null ? "MainMenu was not loaded" : "Scene loaded: " + loadedScene);
		return loadedScene == null ? 1 : 0;
	}
}
