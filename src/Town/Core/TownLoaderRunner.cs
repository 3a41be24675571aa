using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The hidden component, kept across scene loads, whose coroutines carry the loads of
    /// <see cref="TownLoader"/>.
    /// </summary>
    public class TownLoaderRunner : MonoBehaviour
    {
    }
}
