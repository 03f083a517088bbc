/*
 * Turns the local player drone's entering and leaving of this trigger into static events, entry
 * carrying the zone's inspector-set speed and direction; other colliders are ignored, and nothing
 * is raised without a subscriber.
 */
using System;
using UnityEngine;

/// <summary>
/// A wind zone's trigger: tells the local player's drone when it enters or leaves the zone.
/// </summary>
public class WindSource : MonoBehaviour
{
	public enum WindSpeed
	{
		Low = 5,
		Medium = 10,
		High = 20
	}

	public enum WindDirection
	{
		Left,
		Right,
		Up,
		Down
	}

	public delegate void WindZoneEntered(WindSpeed speed, WindDirection dir);
	public static event WindZoneEntered windZoneEntered;
	/// <summary>
	/// Exit carries no zone data, so with overlapping zones a listener can't tell which one was
	/// left.
	/// </summary>
	public static event Action windZoneExited;

	public WindSpeed speed;
	public WindDirection direction;

	void OnTriggerEnter(Collider other)
	{
		if (IsLocalPlayerDrone(other) && windZoneEntered != null)
		{
			windZoneEntered(speed, direction);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (IsLocalPlayerDrone(other) && windZoneExited != null)
		{
			windZoneExited();
		}
	}

	bool IsLocalPlayerDrone(Collider other)
	{
		Drone drone = other.GetComponent<Drone>();
		return drone != null && drone == GameManager.Instance.LocalPlayerDroneScript;
	}
}
