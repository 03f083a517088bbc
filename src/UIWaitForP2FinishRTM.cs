/*
 * Shows a countdown while waiting for the second player. When it reaches zero, the stored callback
 * runs and the panel returns to the pool. If RTM_stopWaitingForP2 fires first, the coroutine is
 * stopped and the panel closes without calling back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIWaitForP2FinishRTM : MonoBehaviour 
{
	public Text TimerText;

	private Action callback;

	void OnEnable()
	{
		ScoringSystem.RTM_stopWaitingForP2 += ScoringSystem_stopWaitingForP2RTM;
	}

	void OnDisable()
	{
		ScoringSystem.RTM_stopWaitingForP2 -= ScoringSystem_stopWaitingForP2RTM;
	}

	void ScoringSystem_stopWaitingForP2RTM()
	{
		StopAllCoroutines();
		CloseMenu();
	}

	public void Initialize(float timetowait, Action onComplete)
	{
		callback = onComplete;
		StartCoroutine(AutoCompleteOn(timetowait));
	}

	IEnumerator AutoCompleteOn(float time)
	{
		float t = time;
		while( t > 0)
		{
			yield return null;
			t -= Time.deltaTime;
			// Clamped so the last frame shows 0.0 rather than a negative number.
			if (t < 0)
			{
				t = 0;
			}
			TimerText.text = string.Format("{0:F1}", t);
		}

		if (callback != null)
		{
			callback();
		}
		CloseMenu();
	}

	void CloseMenu()
	{
		callback = null;
		ObjectPool.Instance.ReturnItemToPool(gameObject);
	}




}
