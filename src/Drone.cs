/*
 * Spawn reloads the drone's DroneData and raises one of two static events: peers raise
 * droneSpawnMultiplayerPeer, and other modes raise droneSpawned with the respawn flag, which
 * GameManager uses to track the local drone. Only a Normal-mode collision starts the crash
 * coroutine, and isRespawning blocks further ones until the one-second wait has ended.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Announces its spawn in its inspector mode, gives its stats from its DroneData, and on a crash
/// shows the crashed notice and respawns where it started.
/// </summary>
public class Drone : MonoBehaviour
{
	public enum DroneMode
	{
		Normal,
		Showcase,
		MultiplayerPeer
	}

	public delegate void DroneSpawned(Drone drone, DroneMode mode, bool isRespawn);
	public static event DroneSpawned droneSpawned;
	public static event Action<Drone> droneSpawnMultiplayerPeer;

	public DroneMode mode;
	public string droneID;
	public bool isRespawning;

	private const float accelerationPerPower = 30f;
	private const float respawnDelay = 1f;

	private DroneData data;
	private Rigidbody rb;
	private Vector3 spawnPosition;

	/// <summary>
	/// These read the DroneData that Spawn loads, so they need Start to have run first.
	/// </summary>
	public float Power { get { return data.Power; } }
	public float Handling { get { return data.Handling; } }
	public float Aerodynamics { get { return data.Aerodynamics; } }

	void Awake()
	{
		rb = GetComponent<Rigidbody>();
	}

	void Start()
	{
		// Taken once in Start, so every respawn returns to the drone's first position.
		spawnPosition = transform.position;
		Spawn(false);
	}

	void Spawn(bool isRespawn)
	{
		// An unknown droneID gives null data here.
		data = DronesDataManager.Instance.GetDroneDataFor(droneID);
		if (mode == DroneMode.MultiplayerPeer)
		{
			if (droneSpawnMultiplayerPeer != null)
			{
				droneSpawnMultiplayerPeer(this);
			}
		}
		else if (droneSpawned != null)
		{
			droneSpawned(this, mode, isRespawn);
		}
	}

	public float GetSpeed()
	{
		return rb.velocity.magnitude;
	}

	public float GetAcceleration()
	{
		// Example: scout's Power 40 gives 40 * 30 = 1200.
		return Power * accelerationPerPower;
	}

	void OnCollisionEnter(Collision collision)
	{
		if (mode == DroneMode.Normal && !isRespawning)
		{
			StartCoroutine(CrashAndRespawn());
		}
	}

	IEnumerator CrashAndRespawn()
	{
		isRespawning = true;
		ObjectPool.Instance.GetItemFromPool(Tags.GameTags.UI, "UI_ShowCrashedRespawn");
		yield return new WaitForSeconds(respawnDelay);
		// Velocity is cleared before the drone is moved back, so it does not keep its crash speed
		// after the respawn.
		rb.velocity = Vector3.zero;
		transform.position = spawnPosition;
		isRespawning = false;
		Spawn(true);
	}
}
