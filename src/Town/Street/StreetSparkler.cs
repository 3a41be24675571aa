/*
 * Sparkler that selects its SVG and particle settings with one shared index. Its lit state plays a
 * particle effect and a single looping sound tracked by soundID. The lit state is saved with the
 * index and reapplied when the scene finishes initializing. Tap or head touch toggles it, and
 * wrapping, deactivation and reset clear it. The tap collider is turned off by wrapping and by
 * deactivation. Light changes are ignored outside play mode, and lighting is refused for an object
 * that is inactive.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;
using ZenvoRix;

namespace DRATEREX.Town.Street
{
    /// <summary>
    /// Adds the SVG index and lit flag to item save data; the constructor copies the base fields
    /// from the given record.
    /// </summary>
    public class StreetSparklerSaveData : ItemSaveData
    {
        public int svgIndex;
        public bool isLighted;

        public StreetSparklerSaveData(ItemSaveData baseData) : base(baseData)
        {
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
            ItemId = baseData.ItemId;
            LocationId = baseData.LocationId;
            Position = baseData.Position;
            LocalPosition = baseData.LocalPosition;
            EffectSaveData = baseData.EffectSaveData;
        }
    }

    public class StreetSparkler : ItemDraggable
    {
        [SerializeField]
        SVGImporter.SVGRenderer svgRender;
        [SerializeField]
        protected EffectController effect;
        /// <summary>
        /// Shared index into svgList and, when that list has entries, into effectList; both lists
        /// need an entry at this index.
        /// </summary>
        [SerializeField]
        int svgIndex;
        [SerializeField]
        List<SVGImporter.SVGAsset> svgList;
        [SerializeField]
        List<EffectData> effectList;
        [SerializeField]
        protected SoundInfo sound;
        [SerializeField]
        protected bool isLighted;
        [SerializeField]
        protected BoxCollider2D tapCollider;

        protected bool isInited;
        /// <summary>
        /// -1 means no loop is playing; any other value is the id the sound manager returned, which
        /// is used to stop the loop.
        /// </summary>
        protected int soundID = -1;

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInited;
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInited;
            }
        }

        void OnSceneInited()
        {
            ToggleLight(isLighted);
        }

        void OnValidate()
        {
            // In the editor only the SVG is refreshed; the particle data is left as it is.
            UpdateVisual(false);
        }

        public virtual void OnHeadTouch()
        {
            ToggleLight(!isLighted);
        }

        protected override void OnItemTap()
        {
            if (IsWrapped())
            {
                effectManager.UnWrapItem(false);
                ItemSoundManager.Instance.PlayGeneralWrapping(transform);
            }
            else
            {
                ToggleLight(!isLighted);
            }
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData)
        {
            base.OnWrapEffectToggled(wrapped, bySaveData);
            if (wrapped)
            {
                ToggleLight(false);
            }

            tapCollider.enabled = !wrapped;
        }

        public override void ToggleObject(ObjectState state, bool withChildren = true)
        {
            base.ToggleObject(state, withChildren);

            // Activating a wrapped sparkler returns early, so the tap collider is not re-enabled
            // while wrapped.
            if (state == ObjectState.Active && IsWrapped())
            {
                return;
            }

            if (state != ObjectState.Active)
            {
                ToggleLight(false);
            }

            tapCollider.enabled = state == ObjectState.Active;
        }

        public override SaveData GetSaveData()
        {
            var saveData = new StreetSparklerSaveData((ItemSaveData)base.GetSaveData());
            saveData.svgIndex = svgIndex;
            saveData.isLighted = isLighted;
            return saveData;
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            // The as-cast yields null for other save types, so this expects
            // StreetSparklerSaveData; the refresh below also updates the effect.
            var streetTrashData = data as StreetSparklerSaveData;
            svgIndex = streetTrashData.svgIndex;
            isLighted = streetTrashData.isLighted;
            UpdateVisual();
        }

        void UpdateVisual(bool withParticle = true)
        {
            svgRender.vectorGraphics = svgList[svgIndex];

            // Effect data is indexed like the SVGs, so effectList must be empty or have an entry
            // at svgIndex.
            if (withParticle && effectList.Count > 0)
            {
                effect.UpdateEffect(effectList[svgIndex]);
            }
        }

        protected virtual void ToggleLight(bool _isLighted)
        {
            if (!Application.isPlaying)
            {
                return;
            }

            // Lighting is refused, and the flag cleared, only when the item is not in the active
            // state and is also inactive in the hierarchy; turning the light off always goes
            // ahead.
            if (currentState != ObjectState.Active && _isLighted && !gameObject.activeInHierarchy)
            {
                isLighted = false;
                return;
            }

            isLighted = _isLighted;

            if (isLighted)
            {
                effect.Play(0f);
            }
            else
            {
                effect.Stop();
            }

            // The effect is played or stopped on every call, but the sound starts or stops only
            // when soundID changes, so repeated lighting keeps one loop.
            if (isLighted)
            {
                if (soundID == -1)
                {
                    soundID = ItemSoundManager.Instance.PlayCustomItemSound(sound.name, transform, true);
                }
            }
            else
            {
                if (soundID != -1)
                {
                    ItemSoundManager.Instance.StopCustomItemSound(soundID);
                    soundID = -1;
                }
            }
        }

        public override void Reset()
        {
            base.Reset();
            // Reset always ends unlit, with both the effect and the sound stopped.
            ToggleLight(false);
        }
    }
}
