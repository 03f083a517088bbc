// The host's part of the splash scene: builds the GameObjects that the editor's scene holds and fills
// their inspector fields. Art and sounds are blank placeholders that only have a name.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class SplashScene
{
	public static UISplashScreen Build()
	{
		GameObject splashGO = new GameObject("UISplashScreen");
		splashGO.SetActive(false);
		UISplashScreen splash = splashGO.AddComponent<UISplashScreen>();
		splash.logoCG = new GameObject("Logo").AddComponent<CanvasGroup>();
		splash.fadeCG = new GameObject("Fade").AddComponent<CanvasGroup>();
		splash.LoadingBarSlider = new GameObject("LoadingBar").AddComponent<Slider>();
		splash.SingletonsParent = new GameObject("SingletonsParent");

		// The singletons in their init order.
		Transform parent = splash.SingletonsParent.transform;
		AddChild<GameDataManager>(parent);
		AudioManager audio = AddChild<AudioManager>(parent);
		audio.masterMixer = new AudioMixer();
		audio.clips = new[] { new AudioClip { name = "TickSFX" } };
		AddChild<ObjectPool>(parent);
		AddChild<DronesDataManager>(parent);
		AddChild<SpritesManager>(parent).UIIcons = new[] { new Sprite { name = "cash" }, new Sprite { name = "gold" } };
		AddChild<ResourceManager>(parent);
		AddChild<ProgressionManager>(parent);
		AddChild<GameManager>(parent);
		AddChild<UISystem>(parent);
		AddChild<LevelLoader>(parent);

		splashGO.SetActive(true);
		return splash;
	}

	public static T AddChild<T>(Transform parent, string name = null) where T : Component
	{
		GameObject go = new GameObject(name ?? typeof(T).Name);
		go.transform.SetParent(parent);
		return go.AddComponent<T>();
	}
}
