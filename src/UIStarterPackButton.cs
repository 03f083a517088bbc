/*
 * Shows the starter pack shop button with a 24-hour countdown from the stored timer stamp.
 * OnEnable subscribes to item balance updates, hides the button if the pack is already owned, then
 * loads the timer. An expired timer hides the button; otherwise a coroutine refreshes the text
 * every second. When the countdown runs out, the coroutine opens the starter pack menu, guarded by
 * the "StarterPack100" pref, then hides the button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using VELTERELVirtualStorage;

public class UIStarterPackButton : MonoBehaviour 
{

	public Text TimerText;

	private DateTime timerEndStamp;
	private DateTime timerStartStamp;

	void OnEnable()
	{
		VirtualItem.onItemBalanceUpdated += VirtualItem_onItemBalanceUpdated;
		ProcessStatus();
		LoadTimerDetails();
	}

	void OnDisable()
	{
		VirtualItem.onItemBalanceUpdated -= VirtualItem_onItemBalanceUpdated;
	}

	void VirtualItem_onItemBalanceUpdated(VirtualItem item, int balance, int amtAdded)
	{
		//check if this vitem is starter pack. if it is, hide this button;
		if(item.ItemID.Equals ("velterel_dr_starter_pack") && balance > 0)
		{
			ProcessStatus();
		}
	}

	void LoadTimerDetails()
	{
		StarterPackData spd = GameDataManager.Instance.GetStarterPackData();
		timerStartStamp = spd.StarterPackTimerStamp.ToUniversalTime();
		// 86400 seconds is the 24-hour window; the end stamp is in UTC, compared with
		// UnbiasedTime's UtcNow.
		timerEndStamp = timerStartStamp.AddSeconds(86400d);
		
		TimeSpan currTimerSpan = timerEndStamp - UnbiasedTime.Instance.UtcNow();
		if(currTimerSpan.TotalSeconds > 0)
		{//user can still buy before the timer ends.

			if(!spd.isBought || VirtualStorage.GetItemBalance("velterel_dr_starter_pack") == 0)
			{
				StartCoroutine(UpdateTimerDetails());
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	void ProcessStatus()
	{
		StarterPackData spd = GameDataManager.Instance.GetStarterPackData();

		if(spd.isBought || VirtualStorage.GetItemBalance("velterel_dr_starter_pack") > 0)
		{
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);
		}
	}


	IEnumerator UpdateTimerDetails()
	{
		while(true)
		{
			TimeSpan currTimerSpan = timerEndStamp - UnbiasedTime.Instance.UtcNow();
			ChangeTimerTextColorBasedOnCurrentValue(currTimerSpan);
			
			if(currTimerSpan.TotalSeconds < 0)
			{//timerEnd. show last chance
				currTimerSpan = new TimeSpan(0, 0, 0);
				//show last chance message on starter pack menu
				if (PlayerPrefs.GetInt("StarterPack100", 0) == 0)
				{
					// Reached only while the StarterPack100 pref reads 0.
					GameManager.Instance.OpenStarterPackMenu(string.Empty);
					GameManager.Instance.SetStarterPackPref(1f);	
				}

				gameObject.SetActive(false);
			}
			
			// TotalHours is cast to int, so spans over a day still show every hour; e.g. 3,725 s
			// left prints 01:02:05.
			TimerText.text = string.Format( "{0:00}:{1:00}:{2:00}" , 
			                               	(int)currTimerSpan.TotalHours,
											currTimerSpan.Minutes,
			                               	currTimerSpan.Seconds);
			yield return new WaitForSeconds(1);
		}
	}

	void ChangeTimerTextColorBasedOnCurrentValue(TimeSpan currspan)
	{
		// Remaining time as a fraction of 24 hours: at or under 0.25 (6 hours) the text turns
		// orange, at or below zero red; above 0.25 the color is left unchanged.
		float percTotal = (float)currspan.TotalSeconds / 86400f;
		if(percTotal > 0f && percTotal <= 0.25f)
		{
			TimerText.color = new Color32(255, 128, 0, 255);
		}
		else if(percTotal <= 0f)
		{
			TimerText.color = Color.red;
		}
	}

	public void StarterPackOpenedManually()
	{//called from this button click
		string AnalyticsEvent = "Starter Pack Clicked";
		Dictionary<string, object> analyticsData = new Dictionary<string, object>();
		analyticsData.Add("Player Level", ProgressionManager.Instance.CurrLevel);  
		analyticsData.Add("Player Current Cash", ResourceManager.Instance.Cash);
		analyticsData.Add("Player Current Gold", ResourceManager.Instance.Gold);
		                
		// Sends a custom analytics event with the player's level, cash and gold at click time.
		Analytics.CustomEvent(AnalyticsEvent, analyticsData);
	}

}
