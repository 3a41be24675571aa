/*
 * Holds a pool of attached items and, once the scene reports it is initialized, hands random ones
 * out to configured target areas until each area holds its requested amount. Each item goes to the
 * target transform whose index equals the target area's current count, so targetPositions is used
 * in order. Initialize subscribes to the scene event and then deactivates the object.
 */
using UnityEngine;
using System;


namespace DRATEREX.Town.Core
{
    public class ActionAreaRandomFiller : ActionAreaAttach
    {

        [System.Serializable]
        public struct FillAreaData 
        { 
            public ActionAreaAttach area;
            public int amount;
            public Transform[] targetPositions;
        }

        [SerializeField]
        private FillAreaData[] areasToFill;
        
        public override void Initialize()
        {
            base.Initialize();
            // Subscribed before the object is deactivated, so the fill still runs when the scene
            // event fires later.
            LocalSceneManager.Instance.OnSceneInitialized += this.OnSceneInitialized;

            //Disable self on start (no need for any script anymore
            gameObject.SetActive(false);
            
        }

        private void OnSceneInitialized()
        {
            if(Application.isPlaying && this.areasToFill != null)
            {
                this.TryFillAreas();
            }
        }

        private void TryFillAreas()
        {
            foreach(FillAreaData fillAreaData in areasToFill)
            {
                // Stops once this area's pool is empty or the target holds amount items; areas
                // later in the array get whatever remains.
                while(possessedObjects.Count > 0 && fillAreaData.area.PossessedObjects.Count < fillAreaData.amount) 
                {
                    ItemDraggable onTopItem = this.GetRandomItem();
                    if( onTopItem != null )
                    {
                        // targetPositions needs at least amount entries, since the index runs from
                        // the area's starting count up to amount - 1.
                        Vector2 targetPosition = fillAreaData.targetPositions[fillAreaData.area.PossessedObjects.Count].position;
                        fillAreaData.area.ForceTriggerAction(onTopItem, targetPosition);
                    }
                }
            }
        }

        private ItemDraggable GetRandomItem()
        {
            if(this.possessedObjects.Count == 0) return null;
            int randomId = UnityEngine.Random.Range(0, possessedObjects.Count);
            ItemDraggable returnItem = possessedObjects[randomId] as ItemDraggable;
            // The item is released from this area through InterruptAction before the caller forces
            // it into a target area.
            InterruptAction(returnItem);
            return returnItem;
        }
    }
}
