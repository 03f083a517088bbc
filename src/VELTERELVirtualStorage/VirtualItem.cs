/*
 * Reads and writes one item's balance in PlayerPrefs under its ID, where an unsaved item counts as
 * 0, and announces each change through a static event.
 */
using System;
using UnityEngine;

namespace VELTERELVirtualStorage
{
	public class VirtualItem
	{
		public delegate void ItemBalanceUpdated(VirtualItem item, int balance, int amtAdded);
		public static event ItemBalanceUpdated onItemBalanceUpdated;

		public string ItemID;

		public VirtualItem(string itemID)
		{
			ItemID = itemID;
		}

		public int Balance
		{
			get { return PlayerPrefs.GetInt(ItemID, 0); }
		}

		/// <summary>
		/// A negative amount takes; the balance never goes below zero.
		/// </summary>
		public void AddBalance(int amount)
		{
			// Example: a balance of 30 with amount -50 gives 0, and the event still reports -50 as
			// the amount added.
			int balance = Math.Max(0, Balance + amount);
			PlayerPrefs.SetInt(ItemID, balance);
			PlayerPrefs.Save();
			if (onItemBalanceUpdated != null)
			{
				onItemBalanceUpdated(this, balance, amount);
			}
		}
	}
}
