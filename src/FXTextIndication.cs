/*
 * Shows a pooled floating text message that fades from full to zero alpha while drifting half a
 * unit upward over its lifetime, then returns itself to the object pool. ResetToDefaults restores
 * the color captured in Awake and clears the text, ready for reuse.
 */
using UnityEngine;

public class FXTextIndication : MonoBehaviour, IResetToDefaults
{
	private TextMesh text;
	private Color col;
	private Color tempCol;

	void Awake()
	{
		text = GetComponent<TextMesh>();
		// Starting mesh color, put back by ResetToDefaults after each pooled use.
		col = text.color;
	}

	public void Initialize(string message, float lifeTime = 1.5f, int fontSize = 30, Color? color = null)
	{
		if (color == null)
		{
			color = Color.white;
		}
		
		text.text = message;
		text.fontSize = fontSize;
		text.color = (Color)color;
		// The pool hand-back is tied to the fade's completion, so the move tween runs over the
		// same lifetime and ends together with it.
		LeanTween.value(gameObject, SetTextAlpha, 1f, 0f, lifeTime).setOnComplete(OnIndicationComplete);
		LeanTween.move(gameObject, new Vector3(transform.position.x, transform.position.y + 0.5f, 0f), lifeTime);
	}

	public void Initialize(string message, Vector3 startPosWorldSpace, float lifeTime = 1.5f, int fontSize = 30, Color? color = null)
	{
		gameObject.transform.position = startPosWorldSpace;
		Initialize(message, lifeTime, fontSize, color);
	}

	private void SetTextAlpha(float alpha)
	{
		tempCol = text.color;
		tempCol.a = alpha;
		text.color = tempCol;
	}

	void OnIndicationComplete()
	{
		ObjectPool.Instance.ReturnItemToPool(gameObject);
	}

	public void ResetToDefaults()
	{
		text.color = col;
		text.text = string.Empty;
	}



}
