/*
 * Reuses StreetHouse1DumpItem's pouring tilt, particle and reset behaviour unchanged.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class WateringCan : StreetHouse1DumpItem
    {
    }
}
