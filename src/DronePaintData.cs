/*
 * Holds a drone's two paint colours, white by default; the second constructor copies both.
 */
using UnityEngine;

public class DronePaintData
{
	public Color primaryColor = Color.white;
	public Color secondaryColor = Color.white;

	public DronePaintData()
	{
	}

	public DronePaintData(DronePaintData dpd)
	{
		primaryColor = dpd.primaryColor;
		secondaryColor = dpd.secondaryColor;
	}
}
