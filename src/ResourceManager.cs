/*
 * Keeps the player's cash and gold as two virtual-storage items and reads each balance afresh on
 * every access. Giving and taking go straight to VirtualStorage, where a take larger than the
 * balance leaves zero.
 */
using System;
using VELTERELVirtualStorage;

public class ResourceManager : VELTEREL_DR_Singleton<ResourceManager>, IInitCallBack
{
	private const string cashID = "velterel_dr_cash";
	private const string goldID = "velterel_dr_gold";

	public int Cash { get { return VirtualStorage.GetItemBalance(cashID); } }
	public int Gold { get { return VirtualStorage.GetItemBalance(goldID); } }

	public void Init(Action done)
	{
		UISplashScreen.UnRegisterSingleton(gameObject);
		done();
	}

	public void GiveCash(int amount)
	{
		VirtualStorage.GiveItem(cashID, amount);
	}

	/// <summary>
	/// Example: taking 50 from a balance of 30 leaves 0, not -20.
	/// </summary>
	public void TakeCash(int amount)
	{
		VirtualStorage.TakeItem(cashID, amount);
	}

	public void GiveGold(int amount)
	{
		VirtualStorage.GiveItem(goldID, amount);
	}

	public void TakeGold(int amount)
	{
		VirtualStorage.TakeItem(goldID, amount);
	}
}
