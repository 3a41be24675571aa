/*
 * Saved state for the toy store stage: the speaker switch, the background index, and the curtain,
 * which defaults to open.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using SVGImporter;

namespace DRATEREX.Town.Mall
{
public class ToyStoreStageSaveData : SaveData
{
    public bool SpeakerOn;
    public int BackgroundIndex;
    public bool CurtainOpen = true;

    public ToyStoreStageSaveData(SaveData baseData)
    {
        // Only UniqueId is copied from the base data.
        UniqueId = baseData.UniqueId;
    }
}
}
