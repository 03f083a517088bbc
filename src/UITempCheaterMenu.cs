/*
 * Debug menu that parses typed amounts and adjusts cash, gold or XP. Positive numbers are given,
 * zero or negative ones are taken by their absolute value, and unparsable text does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITempCheaterMenu : MonoBehaviour 
{
	public InputField cashField;
	public InputField goldField;
	public InputField xpField;

	public void GiveCash()
	{
		int val = 0;
		if(int.TryParse(cashField.text, out val))
		{
			if(val > 0)
			{
				ResourceManager.Instance.GiveCash(val);
			}
			else
			{
				// e.g. "-50" calls TakeCash(50); "0" calls TakeCash(0).
				ResourceManager.Instance.TakeCash(-val);
			}
		}
	}

	public void GiveGold()
	{
		int val = 0;
		if(int.TryParse(goldField.text, out val))
		{
			if(val > 0)
			{
				ResourceManager.Instance.GiveGold(val);
			}
			else
			{
				ResourceManager.Instance.TakeGold(-val);
			}
		}
	}

	public void GiveXP()
	{
		int val = 0;
		if(int.TryParse(xpField.text, out val))
		{
			if(val > 0)
			{
				ProgressionManager.Instance.GiveXP(val);
			}
			else
			{
				ProgressionManager.Instance.TakeXP(-val);
			}
		}
	}
}
