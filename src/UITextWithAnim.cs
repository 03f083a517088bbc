/*
 * Fills a pooled animated label with text, a font size and an optional icon looked up by id. It
 * also sets whether the attached enter animator returns the label to the pool after playing; the
 * speed overload additionally sets the animation speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextWithAnim : MonoBehaviour, IResetToDefaults
{
	public Text TextField;
	public Image IconOptional;

	private UIComponentEnterAnimator uianimScript;


	void Awake()
	{
		uianimScript = GetComponent<UIComponentEnterAnimator>();
	}

	public void Initialize(string txtMsg, UIComponentEnterAnimator.AnimSpeed speed, int fontSize = 60, 
		bool isAutoReturnToPool = true, string iconID = "")
	{
		Initialize(txtMsg, fontSize, isAutoReturnToPool, iconID);
		uianimScript.animSpeed = speed;
	}

	public void Initialize(string txtMsg, int fontSize = 60, 
		bool isAutoReturnToPool = true, string iconID = "")
	{
		
		TextField.text = txtMsg;	
		IconOptional.sprite = SpritesManager.Instance.GetUIIconFor(iconID);
		TextField.fontSize = fontSize;
		uianimScript.isAutoReturnToPoolAfterAnim = isAutoReturnToPool;
	}

	public void ResetToDefaults()
	{
		// Each reuse starts with auto-return off until Initialize sets it.
		uianimScript.isAutoReturnToPoolAfterAnim = false;
	}

}
