/*
 * Declares an attach area type that adds nothing to ActionAreaAttach.
 */
using UnityEngine;

namespace DRATEREX.Town.Holiday
{
    public class HolidayButterflyArea : Core.ActionAreaAttach
    {

    }
}
