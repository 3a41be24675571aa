/*
 * Declares the snowman head item, which the body's head slot checks for by type.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using SVGImporter;
using DRATEREX.Town.Core;
using ZenvoRix;

namespace DRATEREX.Town.Holiday
{
    public class ItemHolidayMountainSnowManHead : ItemDraggable
    {

    }
}
