/*
 * Holds a name plate's text and colour; the second constructor copies both from another instance.
 */
using UnityEngine;

public class DroneNamePlateData
{
	public string plateText = string.Empty;
	public Color textColor = Color.white;

	public DroneNamePlateData()
	{
	}

	public DroneNamePlateData(DroneNamePlateData dnpd)
	{
		plateText = dnpd.plateText;
		textColor = dnpd.textColor;
	}
}
