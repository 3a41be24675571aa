/*
 * Lets a treatment tool supply a position offset for a given target position.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public interface FirstAidCenterTreatTool 
    {
        Vector3 GetTreatOffset(Vector3 targetPosition);
    }
}
