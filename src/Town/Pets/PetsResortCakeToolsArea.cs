using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// Pets resort cake tools area.
    /// </summary>
    public class PetsResortCakeToolsArea : ActionAreaAttach
    {
    }
}
