/*
 * Adds no behaviour to the attach area; its type appears in the swap area's list of area types to
 * ignore.
 */
using UnityEngine;
namespace DRATEREX.Town.Core
{
    public class ActionAreaRejectSwapItem : ActionAreaAttach
    {
    }
}
