/*
 * Saved toy store train state, a local position and a driving flag, with UniqueId copied from the
 * base data.
 */
using UnityEngine;

using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
public class ToyStoreTrainSaveData : SaveData
{
    public Vector3 LocalPosition;
    public bool Driving;

    public ToyStoreTrainSaveData(SaveData baseData)
    {
        UniqueId = baseData.UniqueId;
    }
}
}
