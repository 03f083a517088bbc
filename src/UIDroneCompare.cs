using UnityEngine;

/// <summary>
/// Compares two drones stat by stat, the current one being the reference.
/// </summary>
public class UIDroneCompare : MonoBehaviour
{
	public UISliderParamReferenceAdjuster PowerAdjuster;
	public UISliderParamReferenceAdjuster HandlingAdjuster;
	public UISliderParamReferenceAdjuster AerodynamicsAdjuster;

	public void Initialize(DroneData current, DroneData targeted)
	{
		PowerAdjuster.SetNewValue(current.Power, targeted.Power);
		HandlingAdjuster.SetNewValue(current.Handling, targeted.Handling);
		AerodynamicsAdjuster.SetNewValue(current.Aerodynamics, targeted.Aerodynamics);
	}
}
