/*
 * Connects 2D trigger contacts between objects that carry this component to their holders.
 * SetHolder stores the holder. If that holder also implements the listener interface, it is told
 * when another trigger enters or leaves, with the other trigger's holder as the argument. Contacts
 * with colliders that have no TownTrigger are ignored.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class TownTrigger : MonoBehaviour
    {
        ITownTriggerHolder myHolder;
        ITownTriggerListener myListener;
        Collider2D myCollider;
        TownTrigger tempTrigger;

        #region Interface Method
        public ITownTriggerHolder Holder { get { return myHolder; } }

        public void SetHolder(ITownTriggerHolder holder)
        {
            myHolder = holder;
            // Holders that are not listeners still get a trigger, and their Holder can be seen by
            // others, but they receive no callbacks.
            myListener = holder as ITownTriggerListener;
        }

        public void ToggleCollider(bool on)
        {
            // The collider is looked up lazily and cached. Calling this before any contact works,
            // and the error is logged only while no Collider2D is found.
            if (myCollider == null)
            {
                myCollider = GetComponent<Collider2D>();
            }

            if (myCollider != null)
            {
                myCollider.enabled = on;
            }
            else
            {
                Debug.LogError("TownTrigger: there is no Collider2D attached to " + gameObject.name);
            }
        }
        #endregion

        #region Monobehaviours
        void OnTriggerEnter2D(Collider2D collider)
        {
            tempTrigger = collider.GetComponent<TownTrigger>();
            if (tempTrigger != null && myListener != null)
            {
                myListener.OnTriggerEnter(tempTrigger.Holder);
            }
        }

        void OnTriggerExit2D(Collider2D collider)
        {
            tempTrigger = collider.GetComponent<TownTrigger>();
            if (tempTrigger != null && myListener != null)
            {
                myListener.OnTriggerExit(tempTrigger.Holder);
            }
        }
        #endregion
    }
} // namespace DRATEREX.Town.Core
