/*
 * Unity component holding one public integer, digitPlace, serialized and editable per object.
 */
using UnityEngine;

namespace DPParentsLock.UI
{
    public class DPParentsLockUIEnteredDigit : MonoBehaviour
    {
        #region Public vars

        public int digitPlace;

        #endregion
    }
}
