using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// Pet resort cookie item. Will control the behaviour of the cookie.
    /// </summary>
    public class PetResortCookieItem : ItemConsumable
    {

    }
}
