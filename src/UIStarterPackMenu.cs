/*
 * Starter pack offer menu that counts down the same 24-hour window as the button. OnEnable
 * subscribes to balance updates and starts a timer that ticks once per second. Once the timer
 * passes zero, the message switches to the yellow last-chance text and lastChance is set; from
 * then on, closing asks for confirmation. Buying the pack clears lastChance and closes without
 * asking.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VELTERELVirtualStorage;

public class UIStarterPackMenu : MonoBehaviour
{

	/// <summary>
	/// Percentage inserted into the default message built by Initialize.
	/// </summary>
	const int savePercent = 60;

	public Text TimerText;
	public Text MsgText;

	private DateTime timerEndStamp;
	private DateTime timerStartStamp;
	bool lastChance = false;

	void OnEnable()
	{
		VirtualItem.onItemBalanceUpdated += VirtualItem_onItemBalanceUpdated;
		LoadTimerDetails();
	}

	void OnDisable()
	{
		VirtualItem.onItemBalanceUpdated -= VirtualItem_onItemBalanceUpdated;
	}

	void VirtualItem_onItemBalanceUpdated(VirtualItem item, int balance, int amtAdded)
	{
		//check if this vitem is starter pack. if it is, close this menu;
		if(item.ItemID.Equals ("velterel_dr_starter_pack") && balance > 0)
		{
			// Cleared first so CloseMenu skips the confirmation pop-up once the pack is owned.
			lastChance = false;
			CloseMenu();
		}
	}

	public void Initialize(string msg = "")
	{
		// An empty msg, including the default argument, is replaced with the save-percent text.
		if(msg.Equals(string.Empty))
		{
			msg = string.Format(VELTEREL_DR_Strings.SAVE_PERCENT, savePercent);
		}
		SetMsg(msg);
	}

	void LoadTimerDetails()
	{
		StarterPackData spd = GameDataManager.Instance.GetStarterPackData();
		timerStartStamp = spd.StarterPackTimerStamp.ToUniversalTime();
		timerEndStamp = timerStartStamp.AddSeconds(86400d);
		// Unlike the button, an expired timer doesn't hide the menu; the coroutine shows the
		// last-chance message on its first tick.
		StartCoroutine(UpdateTimerDetails());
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
				// Runs on every tick after expiry, so the message and pref are set again each
				// second.
				ShowLastChanceMsg();
			}

			// Whole hours come first, e.g. 90,061 s prints 25:01:01.
			TimerText.text = string.Format( "{0:00}:{1:00}:{2:00}" , 
			                               (int)currTimerSpan.TotalHours,
			                               currTimerSpan.Minutes,
			                               currTimerSpan.Seconds);
			yield return new WaitForSeconds(1);
		}
	}

	void ChangeTimerTextColorBasedOnCurrentValue(TimeSpan currspan)
	{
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

	void ShowLastChanceMsg()
	{
		lastChance = true;
		SetMsg(VELTEREL_DR_Strings.LAST_CHANCE_TO_BUY, Color.yellow);
		GameManager.Instance.SetStarterPackPref(1f);

	}

	void SetMsg(string msg, Color c = default(Color))
	{
		// An omitted color, or default(Color) passed explicitly, becomes white.
		if (c == default(Color))
		{
			c = Color.white;
		}
		// e.g. "Hello" displays as "** Hello **".
		MsgText.text = "** " + msg + " **";
		MsgText.color = c;
	}

	public void CloseMenu()
	{//close when close button is pressed
		if(lastChance)
		{
			// Only a confirming answer closes the menu; declining leaves it open.
			UISystem.Instance.OpenConfirmPopUp(VELTEREL_DR_Strings.ARE_YOU_SURE, VELTEREL_DR_Strings.LAST_CHANCE_TO_BUY , (val) =>
			                                   {
				if (val)
				{
					GameManager.Instance.CloseStarterPackMenu();
				}
			});
		}
		else
		{
			GameManager.Instance.CloseStarterPackMenu();
		}
	}

	public void OpenDroneCompareMenu()
	{
		// Compares the currently selected drone with the "orca" drone in the pooled compare menu.
		DroneData current = DronesDataManager.Instance.GetDroneDataFor(CurrentGame.currSelectedDrone);
		DroneData targeted = DronesDataManager.Instance.GetDroneDataFor("orca");
		var go = ObjectPool.Instance.GetItemFromPool(Tags.GameTags.UI, "UI_DroneCompareMenu");
		go.GetComponent<UIDroneCompare>().Initialize(current, targeted);
	}
}
