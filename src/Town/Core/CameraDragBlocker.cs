/*
 * Empty ICameraBlocker marker: touches starting on it begin no camera drag.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class CameraDragBlocker : MonoBehaviour, ICameraBlocker
    {
    }
}
