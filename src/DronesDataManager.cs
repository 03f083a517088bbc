/*
 * Serves the fixed stats of the two drones, scout and orca, by ID, and gives null for an unknown
 * ID. Init only unregisters from the splash screen.
 */
using System;

public class DronesDataManager : VELTEREL_DR_Singleton<DronesDataManager>, IInitCallBack
{
	private static readonly DroneData[] drones =
	{
		new DroneData("scout", 40f, 50f, 30f),
		new DroneData("orca", 80f, 70f, 60f)
	};

	public void Init(Action done)
	{
		UISplashScreen.UnRegisterSingleton(gameObject);
		done();
	}

	public DroneData GetDroneDataFor(string droneID)
	{
		return Array.Find(drones, d => d.droneID == droneID);
	}
}
