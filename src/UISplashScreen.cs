/*
 * Drives the startup loading screen, where each singleton registers itself in its Awake. LoadGame
 * waits half a second, starts LoadScriptsInOrder and sizes the loading bar to the registered
 * count. It then polls until every singleton has unregistered and loads the main menu.
 * LoadScriptsInOrder initializes the IInitCallBack children of SingletonsParent one at a time,
 * then raises gameDataLoaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public class UISplashScreen : MonoBehaviour
{
	public delegate void SplashScreenEvent();
	public static event SplashScreenEvent gameDataLoaded;

	public CanvasGroup logoCG;
	public CanvasGroup fadeCG;

	public Slider LoadingBarSlider;
	public GameObject SingletonsParent;

	private static List<GameObject> singletonList = new List<GameObject>();

	private static UISplashScreen _instance;

	void Awake()
	{
		_instance = this;
		LoadingBarSlider.value = 0;
		Application.backgroundLoadingPriority = ThreadPriority.Low;
	}

	void Start()
	{
		StartCoroutine(LoadGame());
	}

	public static void RegisterSingleton(GameObject go)
	{
		singletonList.Add(go);
	}

	public static void UnRegisterSingleton(GameObject go)
	{
		// Progress uses the count before removal: with maxValue 5 and 5 still registered, the bar
		// reads 1.
		_instance.LoadingBarSlider.value = _instance.LoadingBarSlider.maxValue - singletonList.Count + 1;
		if(singletonList.Contains(go))
		{
			singletonList.Remove(go);
		}
	}


	IEnumerator LoadGame()
	{
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(LoadScriptsInOrder());
		LoadingBarSlider.minValue = 0f;
		LoadingBarSlider.maxValue = singletonList.Count;

		while(singletonList.Count > 0)
		{
			yield return null;
		}
		LevelLoader.Instance.LoadLevel(GameLevels.MainMenu, false);
	}

	public Transform[] callByOrderGameObjects;

	IEnumerator LoadScriptsInOrder()
	{
		// The result includes SingletonsParent's own Transform first, then its children in
		// hierarchy order, which fixes the init order.
		callByOrderGameObjects = SingletonsParent.GetComponentsInChildren<Transform>();

		bool loaded = false;
		for (int i = 0; i < callByOrderGameObjects.Length; i++)
		{

			loaded = false;
			var icb = callByOrderGameObjects[i].GetComponent<IInitCallBack>();
			if(icb != null)
			{
				// The callback flips the captured flag, and the loop yields one frame at a time
				// until it does, so the next component isn't initialized early.
				icb.Init(() => {loaded = true;});
				while (!loaded)
				{
					yield return null;
				}
			}
			yield return null;
		}
		
		if(gameDataLoaded != null)
		{
			gameDataLoaded();
		}
		
	}
}
