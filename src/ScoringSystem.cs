using System;
using UnityEngine;

/// <summary>
/// Ends a race-to-finish game: the local player's finish waits for the other player, whose finish
/// stops the wait.
/// </summary>
public class ScoringSystem : MonoBehaviour
{
	public static event Action RTM_GameEnded, RTM_stopWaitingForP2;

	public float waitForP2Time = 30f;

	public void LocalPlayerFinishedRTM()
	{
		GameObject menu = ObjectPool.Instance.GetItemFromPool(Tags.GameTags.UI, "UI_WaitForP2FinishRTM");
		menu.GetComponent<UIWaitForP2FinishRTM>().Initialize(waitForP2Time, EndRTMGame);
	}

	public void OtherPlayerFinishedRTM()
	{
		if (RTM_stopWaitingForP2 != null)
		{
			RTM_stopWaitingForP2();
		}
		EndRTMGame();
	}

	void EndRTMGame()
	{
		if (RTM_GameEnded != null)
		{
			RTM_GameEnded();
		}
	}
}
