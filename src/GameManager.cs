/*
 * Tracks the local player's drone through Drone.droneSpawned, subscribed only while the manager is
 * enabled. It relays pause and resume requests to static events, and ResumeGameWithCounter delays
 * the resume by three seconds. It opens the pooled starter-pack menu and keeps that instance so
 * that closing can return it.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameManager : VELTEREL_DR_Singleton<GameManager>, IInitCallBack
{
	public static event Action pauseGame, resumeGame;

	public AnimationCurve droneAccCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	private const float resumeCounterTime = 3f;
	private GameObject starterPackMenu;

	/// <summary>
	/// The drone that last spawned in Normal mode, which is the local player's.
	/// </summary>
	public Drone LocalPlayerDroneScript { get; private set; }

	/// <summary>
	/// Read through GameDataManager from PlayerPrefs on every access, so a newly saved choice
	/// applies at once.
	/// </summary>
	public Controls ControlType
	{
		get { return GameDataManager.Instance.GetUserSelectedControlType(); }
	}

	public void Init(Action done)
	{
		UISplashScreen.UnRegisterSingleton(gameObject);
		done();
	}

	void OnEnable()
	{
		Drone.droneSpawned += Drone_droneSpawned;
	}

	void OnDisable()
	{
		Drone.droneSpawned -= Drone_droneSpawned;
	}

	void Drone_droneSpawned(Drone drone, Drone.DroneMode mode, bool isRespawn)
	{
		if (mode == Drone.DroneMode.Normal)
		{
			LocalPlayerDroneScript = drone;
		}
	}

	public void PauseGameWithoutMenu()
	{
		if (pauseGame != null)
		{
			pauseGame();
		}
	}

	public void ResumeGame()
	{
		if (resumeGame != null)
		{
			resumeGame();
		}
	}

	public void ResumeGameWithCounter()
	{
		StartCoroutine(ResumeAfterCounter());
	}

	IEnumerator ResumeAfterCounter()
	{
		// Example: a call at time 10 s raises resumeGame at 13 s.
		yield return new WaitForSeconds(resumeCounterTime);
		ResumeGame();
	}

	public void OpenStarterPackMenu(string msg)
	{
		starterPackMenu = ObjectPool.Instance.GetItemFromPool(Tags.GameTags.UI, "UI_StarterPackMenu");
		starterPackMenu.GetComponent<UIStarterPackMenu>().Initialize(msg);
	}

	public void CloseStarterPackMenu()
	{
		// Returns the menu stored by the last OpenStarterPackMenu, so that call has to come first.
		ObjectPool.Instance.ReturnItemToPool(starterPackMenu);
	}

	public void SetStarterPackPref(float val)
	{
		// The float is cut to an int, so 99.9 is stored as 99.
		PlayerPrefs.SetInt("StarterPack100", (int)val);
		PlayerPrefs.Save();
	}
}
