/*
 * Shows a value against a reference using two stacked sliders: the upper one holds the smaller of
 * the two and the lower one the larger. The lower fill turns NegativeColor when the value is below
 * the reference, PositiveColor otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISliderParamReferenceAdjuster : MonoBehaviour 
{

	public Slider UpperSlider;
	public Slider LowerSlider;
	private float refVal;

	public Color PositiveColor = Color.blue;
	public Color NegativeColor = Color.red;
	public Color NormalColor = Color.green;

	private Image upperFillImg;
	private Image lowerFillImg;

	void Awake()
	{
		upperFillImg = UpperSlider.fillRect.gameObject.GetComponent<Image>();
		lowerFillImg = LowerSlider.fillRect.gameObject.GetComponent<Image>();
	}

	public void SetNewValue(float refval, float newval)
	{
		refVal = refval;
		ProcessNewValue(newval);
	}

	private void ProcessNewValue(float val)
	{
		
		// Equal values take the else branch and show PositiveColor; e.g. ref 5, val 3 sets upper 3
		// and lower 5 in NegativeColor.
		if(val < refVal)
		{
			UpperSlider.value = val;
			upperFillImg.color = NormalColor;
			LowerSlider.value = refVal;
			lowerFillImg.color = NegativeColor;
		}
		else
		{
			UpperSlider.value = refVal;
			upperFillImg.color = NormalColor;
			LowerSlider.value = val;
			lowerFillImg.color = PositiveColor;
		}
	}
	
	
	

}
