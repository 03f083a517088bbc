/*
 * Holds a drone's light type and colour, which is white by default; the second constructor copies
 * both from another instance.
 */
using UnityEngine;

public class DroneLightsData
{
	public enum LightType
	{
		None,
		Normal,
		Strobes
	}

	public LightType lightType;
	public Color lightColor = Color.white;

	public DroneLightsData()
	{
	}

	public DroneLightsData(DroneLightsData dld)
	{
		lightType = dld.lightType;
		lightColor = dld.lightColor;
	}
}
