/*
 * Holds ship navigation progress and two first-choice flags, copying only the unique id and
 * default location id from the given base data.
 */
using System;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Holiday
{

public class ShipNavigationSaveData : SaveData
{
    public float Progress;
    public bool FirstlyChooseDesert;
    public bool FirstlyChooseAtlantis;
    
    public ShipNavigationSaveData(SaveData baseData) : base()
    {
        UniqueId = baseData.UniqueId;
        DefaultLocationId = baseData.DefaultLocationId;
    }
}

}
