using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-race HUD: counts down before handing control to the player, and turns its buttons' presses
/// and releases into static events.
/// </summary>
public class UIMainGame : MonoBehaviour
{
	public enum ButtonType
	{
		Accelerate,
		Flip,
		Brake
	}

	public static event Action<ButtonType> buttonDown, buttonUp;
	public static event Action giveControlToUser;

	public Text CountdownText;

	private const int startCountdown = 3;

	void Start()
	{
		StartCoroutine(StartCountdown());
	}

	IEnumerator StartCountdown()
	{
		for (int i = startCountdown; i > 0; i--)
		{
			CountdownText.text = i.ToString();
			yield return new WaitForSeconds(1);
		}
		CountdownText.text = string.Empty;
		if (giveControlToUser != null)
		{
			giveControlToUser();
		}
	}

	/// <summary>
	/// Button handlers, wired in the editor with the ButtonType's number.
	/// </summary>
	public void ButtonDown(int type)
	{
		if (buttonDown != null)
		{
			buttonDown((ButtonType)type);
		}
	}

	public void ButtonUp(int type)
	{
		if (buttonUp != null)
		{
			buttonUp((ButtonType)type);
		}
	}
}
