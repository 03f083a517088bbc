using System;

namespace VELTERELVirtualStorage
{
	/// <summary>
	/// Balances of the player's virtual items, kept by their VirtualItem in PlayerPrefs.
	/// </summary>
	public static class VirtualStorage
	{
		public static event Action onVirtualStorageInit;

		public static void Init()
		{
			if (onVirtualStorageInit != null)
			{
				onVirtualStorageInit();
			}
		}

		public static int GetItemBalance(string itemID)
		{
			return new VirtualItem(itemID).Balance;
		}

		public static void GiveItem(string itemID, int amount)
		{
			new VirtualItem(itemID).AddBalance(amount);
		}

		public static void TakeItem(string itemID, int amount)
		{
			new VirtualItem(itemID).AddBalance(-amount);
		}
	}
}
