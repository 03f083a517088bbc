/*
 * Opens the pooled confirm pop-up with a title, a message and an answer callback. Init only
 * unregisters from the splash screen.
 */
using System;

public class UISystem : VELTEREL_DR_Singleton<UISystem>, IInitCallBack
{
	public void Init(Action done)
	{
		UISplashScreen.UnRegisterSingleton(gameObject);
		done();
	}

	public void OpenConfirmPopUp(string title, string msg, Action<bool> onAnswer)
	{
		ObjectPool.Instance.GetItemFromPool(Tags.GameTags.UI, "UI_ConfirmPopUp").GetComponent<UIConfirmPopUp>().Initialize(title, msg, onAnswer);
	}
}
