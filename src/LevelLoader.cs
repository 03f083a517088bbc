/*
 * Loads a GameLevels scene by its enum name, either replacing the open scenes or added to them.
 * Init only unregisters from the splash screen.
 */
using System;
using UnityEngine.SceneManagement;

public class LevelLoader : VELTEREL_DR_Singleton<LevelLoader>, IInitCallBack
{
	public void Init(Action done)
	{
		UISplashScreen.UnRegisterSingleton(gameObject);
		done();
	}

	public void LoadLevel(GameLevels level, bool isAdditive)
	{
		SceneManager.LoadScene(level.ToString(), isAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
	}
}
