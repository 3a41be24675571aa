/*
 * Handles items dropped into the pet resort's water. OnItemPositioned cleans off any mud, and
 * items of a floating density get a DiveBehaviour keyed by the item, plus a splash sound. Update
 * ticks every stored behaviour each frame. An interrupted action removes that item's entry. When
 * the scene prepares to save, all behaviours are reset once.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
	public class PetResortFloatArea : ActionAreaAttach
    {
        /// <summary>
        /// Maps each floating item to its behaviour. Entries are added in TryStartFloating and
        /// removed only in OnActionInterrupted.
        /// </summary>
        Dictionary<ItemDraggable, IFloatingBehaviour> diveBehaviourDIctionary = new Dictionary<ItemDraggable, IFloatingBehaviour>();

        public override void Initialize()
        {
            base.Initialize();

            // The handler unsubscribes itself, so one Initialize call gives one reset pass at save
            // time.
            LocalSceneManager.Instance.OnScenePreparingSave += OnScenePreparingSave;
        }

        protected override void OnDestroy()
        {
            // Unity's overloaded bool check skips the unsubscribe when the scene manager is
            // already gone during teardown.
            if(LocalSceneManager.Instance){
                LocalSceneManager.Instance.OnScenePreparingSave -= OnScenePreparingSave;
            }

            base.OnDestroy();
        }

        void OnScenePreparingSave()
        {
            LocalSceneManager.Instance.OnScenePreparingSave -= OnScenePreparingSave;

            foreach (IFloatingBehaviour floaingBehaviour in diveBehaviourDIctionary.Values)
            {
                floaingBehaviour.Reset();
            }
        }

        [UnityEngine.SerializeField]
        private string floatSoundName = "DeepSea_WaterSurface_Splash";

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);

            // Items that implement IMudVisual are cleaned before the density check, so sinking
            // items are cleaned too.
            IMudVisual mudVisual = itemDraggable as IMudVisual;
            if (mudVisual != null)
            {
                mudVisual.CleanItemMud();
            }

            TryStartFloating(itemDraggable);
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            // The entry is removed before the base call, so Update no longer ticks a behaviour for
            // an item that has left the area.
            diveBehaviourDIctionary.Remove(itemDraggable);
            base.OnActionInterrupted(itemDraggable);
        }

        void TryStartFloating(ItemDraggable item)
        {
            // Only LowerThanWater and Float densities get a behaviour; other items just attach.
            // Dictionary.Add throws if the item already has an entry.
            if (item.Density == ItemDraggableDensity.LowerThanWater || item.Density == ItemDraggableDensity.Float)
            {
                IFloatingBehaviour floaintBehaviour = new DiveBehaviour();
                floaintBehaviour.SetTransform(item.transform);

                diveBehaviourDIctionary.Add(item, floaintBehaviour);

                PlaySound(item.transform);
            }
        }

        void Update()
        {
            foreach (KeyValuePair<ItemDraggable, IFloatingBehaviour> keyValuePair in diveBehaviourDIctionary)
            {
                keyValuePair.Value.Update();
            }
        }

        void PlaySound(UnityEngine.Transform position)
        {
            LocalSceneManager.Instance.SoundPlayer.Play(floatSoundName, position);
        }
    }
}
