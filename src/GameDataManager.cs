using System;
using UnityEngine;

/// <summary>
/// The game data saved in PlayerPrefs: the starter-pack offer and the chosen control type.
/// </summary>
public class GameDataManager : VELTEREL_DR_Singleton<GameDataManager>, IInitCallBack
{
	public void Init(Action done)
	{
		UISplashScreen.UnRegisterSingleton(gameObject);
		done();
	}

	/// <summary>
	/// The offer's stamp is saved the first time it is asked for.
	/// </summary>
	public StarterPackData GetStarterPackData()
	{
		if (!PlayerPrefs.HasKey("StarterPackTimerStamp"))
		{
			PlayerPrefs.SetString("StarterPackTimerStamp", UnbiasedTime.Instance.UtcNow().ToBinary().ToString());
			PlayerPrefs.Save();
		}
		StarterPackData spd = new StarterPackData();
		spd.StarterPackTimerStamp = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("StarterPackTimerStamp")));
		spd.isBought = PlayerPrefs.GetInt("StarterPackBought", 0) == 1;
		return spd;
	}

	public void SetUserSelectedControlType(GameControlType type)
	{
		PlayerPrefs.SetInt("ControlType", (int)type);
		PlayerPrefs.Save();
	}

	public GameControlType GetUserSelectedControlType()
	{
		return (GameControlType)PlayerPrefs.GetInt("ControlType", 0);
	}
}
