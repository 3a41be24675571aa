/*
 * Declares a case item that adds nothing to the ItemCase behaviour it inherits.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using SVGImporter;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Holiday
{
    public class HolidayShipTrollyCase : ItemCase
    {
    }
}
