using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The hidden component whose coroutines carry the delayed calls of <see cref="InvokeHelper"/>.
    /// </summary>
    public class InvokeHelperRunner : MonoBehaviour
    {
    }
}
