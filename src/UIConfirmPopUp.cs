using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pooled yes/no pop-up; the answer is given after the pop-up is back in the pool.
/// </summary>
public class UIConfirmPopUp : MonoBehaviour
{
	public Text TitleText;
	public Text MsgText;

	private Action<bool> onAnswer;

	public void Initialize(string title, string msg, Action<bool> onAnswer)
	{
		TitleText.text = title;
		MsgText.text = msg;
		this.onAnswer = onAnswer;
	}

	public void YesButton()
	{
		Answer(true);
	}

	public void NoButton()
	{
		Answer(false);
	}

	void Answer(bool val)
	{
		ObjectPool.Instance.ReturnItemToPool(gameObject, () => onAnswer(val));
	}
}
