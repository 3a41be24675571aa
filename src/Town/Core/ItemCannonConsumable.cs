/*
 * Behaves exactly as ItemConsumable and adds no members of its own.
 */
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Core
{
    public class ItemCannonConsumable : ItemConsumable
    {
    }
}
