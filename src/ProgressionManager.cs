using System;
using VELTERELVirtualStorage;

/// <summary>
/// The player's level from the XP kept in the virtual storage.
/// </summary>
public class ProgressionManager : VELTEREL_DR_Singleton<ProgressionManager>, IInitCallBack
{
	public static event Action updateXPPoints;

	private const string xpID = "velterel_dr_xp";
	private const int xpPerLevel = 100;

	public bool initialized;

	public int CurrLevel { get; private set; }
	public int CurrLevelXP { get; private set; }
	public int NextLevelXP { get; private set; }

	public void Init(Action done)
	{
		LoadLevel();
		initialized = true;
		VirtualStorage.Init();
		UISplashScreen.UnRegisterSingleton(gameObject);
		done();
	}

	public void GiveXP(int amount)
	{
		VirtualStorage.GiveItem(xpID, amount);
		OnXPChanged();
	}

	public void TakeXP(int amount)
	{
		VirtualStorage.TakeItem(xpID, amount);
		OnXPChanged();
	}

	void OnXPChanged()
	{
		LoadLevel();
		if (updateXPPoints != null)
		{
			updateXPPoints();
		}
	}

	/// <summary>
	/// The levelling rule: from level L the next level takes L * 100 XP.
	/// </summary>
	void LoadLevel()
	{
		int xp = VirtualStorage.GetItemBalance(xpID);
		int level = 1;
		while (xp >= level * xpPerLevel)
		{
			xp -= level * xpPerLevel;
			level++;
		}
		CurrLevel = level;
		CurrLevelXP = xp;
		NextLevelXP = level * xpPerLevel;
	}
}
