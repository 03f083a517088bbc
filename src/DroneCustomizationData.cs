/*
 * Holds one drone's customization: id, paint, active light type, light data keyed by type, and
 * nameplate. The copy constructor builds new paint, light and nameplate objects from the source's
 * data through their own constructors.
 */
using System.Collections.Generic;

public class DroneCustomizationData
{
    public string droneID;
    public DronePaintData paintData;
    public DroneLightsData.LightType activeLightType;
    public Dictionary<DroneLightsData.LightType, DroneLightsData> lightsData;
    public DroneNamePlateData namePlateData;

    public DroneCustomizationData ()
    {
        
    }
    
    public DroneCustomizationData (DroneCustomizationData dcd)
    {
        droneID = dcd.droneID;
        paintData = new DronePaintData (dcd.paintData);
        activeLightType = dcd.activeLightType;
        CopyLightsData (dcd.lightsData);
        namePlateData = new DroneNamePlateData (dcd.namePlateData);
    }
    
    void CopyLightsData (Dictionary <DroneLightsData.LightType, DroneLightsData> lightsdata)
    {
        lightsData = new Dictionary<DroneLightsData.LightType, DroneLightsData> ();
        lightsData.Add (DroneLightsData.LightType.None, new DroneLightsData(lightsdata[DroneLightsData.LightType.None]));
        lightsData.Add (DroneLightsData.LightType.Normal, new DroneLightsData(lightsdata[DroneLightsData.LightType.Normal]));
        lightsData.Add (DroneLightsData.LightType.Strobes, new DroneLightsData(lightsdata[DroneLightsData.LightType.Strobes]));
    }
}
