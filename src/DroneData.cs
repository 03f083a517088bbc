/// <summary>
/// A drone's stats, each from 0 to 100.
/// </summary>
public class DroneData
{
	public string droneID;
	public float Power;
	public float Handling;
	public float Aerodynamics;

	public DroneData(string droneID, float power, float handling, float aerodynamics)
	{
		this.droneID = droneID;
		Power = power;
		Handling = handling;
		Aerodynamics = aerodynamics;
	}
}
