/*
 * Pauses the game without a menu when shown. Either button saves tilt or joystick as the chosen
 * control type, resumes play and returns the panel to the pool.
 */
using UnityEngine;

public class UITutorialControlSelector : MonoBehaviour 
{


	public void Initialize()
	{
		GameManager.Instance.PauseGameWithoutMenu();
	}

	public void SelectTiltControls()
	{
		GameDataManager.Instance.SetUserSelectedControlType(GameControlType.Accelerometer);
		GameManager.Instance.ResumeGame();
		ObjectPool.Instance.ReturnItemToPool(gameObject);
	}

	public void SelectJoystickControls()
	{
		GameDataManager.Instance.SetUserSelectedControlType(GameControlType.TouchJoystick);
		GameManager.Instance.ResumeGame();
		ObjectPool.Instance.ReturnItemToPool(gameObject);
	}
}
