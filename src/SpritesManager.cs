using System;
using UnityEngine;

public class SpritesManager : VELTEREL_DR_Singleton<SpritesManager>, IInitCallBack
{
	public Sprite[] UIIcons;

	public void Init(Action done)
	{
		UISplashScreen.UnRegisterSingleton(gameObject);
		done();
	}

	/// <summary>
	/// The icon named iconID, or null when there is none.
	/// </summary>
	public Sprite GetUIIconFor(string iconID)
	{
		return Array.Find(UIIcons, s => s.name == iconID);
	}
}
