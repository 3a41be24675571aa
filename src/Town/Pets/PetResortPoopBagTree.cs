/*
 * Keeps a poop bag hanging on the tree by moving bags from a pool area into the tree's area. Once
 * the scene finishes initializing, and again 0.5 seconds after a bag is detached, an empty tree
 * area is refilled with the first bag held by the pool; if the pool holds no bags nothing happens.
 * Handlers are hooked only in play mode.
 */
using System;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetResortPoopBagTree : SaveableObjectStatic
    {
        [SerializeField]
        ActionAreaAttach poopBagPool;
        [SerializeField]
        ActionAreaAttach poopBagArea;

        public override void Initialize()
        {
            base.Initialize();

            if (Application.isPlaying)
            {
                poopBagArea.OnItemDetached += OnItemDetached;
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
            }
        }

        void OnSceneInitialized()
        {
            // The handler removes itself so the initial refill check runs only once.
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;

            if (poopBagArea.PossessedObjects.Count <= 0)
            {
                PutNewPoopBagOnTree();
            }
        }

        void OnDestroy()
        {
            poopBagArea.OnItemDetached -= OnItemDetached;
        }

        void OnItemDetached(ActionAreaAttach area, ItemDraggable item)
        {
            if (poopBagArea.PossessedObjects.Count <= 0)
            {
                // PutNewPoopBagOnTree checks only the pool's count when it fires, not the tree
                // area's.
                InvokeHelper.Invoke(PutNewPoopBagOnTree, 0.5f);
            }
        }

        void PutNewPoopBagOnTree()
        {
            if (poopBagPool.PossessedObjects.Count > 0)
            {
                ItemDraggable draggable = poopBagPool.PossessedObjects[0] as ItemDraggable;

                // The bag is moved onto the tree area, released from the pool and then left to
                // TryToAttach to pick its new area.
                draggable.transform.position = poopBagArea.transform.position;
                poopBagPool.InterruptAction(draggable);
                draggable.TryToAttach();
            }
        }
    }
}
