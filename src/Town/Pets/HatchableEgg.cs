/*
 * Models a draggable egg that carries a pet inside a child attach area. Hatch progress drives a
 * crack animation, and the egg's look comes from a color and pattern asset. Before the
 * scene-initialized event, ToggleObject only records the requested state. That event is subscribed
 * in ApplySaveData, and when it fires the recorded state is replayed. From then on, an egg is
 * shown only if it holds a pet, which it hides inside and keeps in sync with the egg's visuals.
 * ChangeToPet releases the pet and hides the egg. A static list of eggs being dragged fires
 * OnEggDrag for the first drag and OnNoEggDragged when the last ends.
 */
using System;
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class HatchableEggSaveData : ItemSaveData
    {
        public PetVisualSettings VisualSettings;
        /// <summary>
        /// Kept between 0 and 1 by SetHatchProgress; values below 1 keep the pet hidden.
        /// </summary>
        public float HatchProgress;

        public HatchableEggSaveData(ItemSaveData baseData)
            : base(baseData)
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

    public class HatchableEgg : ItemDraggable
    {
        [SerializeField]
        private PetVisualSettings visualSettings = new PetVisualSettings();
        [Header("Egg visual settings")]
        [SerializeField]
        private SVGRenderer baseRender;
        [SerializeField]
        private HatchableEggAssetHolder assetHolder;
        [SerializeField]
        private StreetSVGAnimator crackAnimator;

        [Header("Egg hatch settings")]
        [SerializeField]
        private float hatchTime;

        /// <summary>
        /// Cached here; TryGetPet looks the child area up again on each call.
        /// </summary>
        private ActionAreaAttach petHideArea;
        /// <summary>
        /// The last state requested before initialization, replayed when the scene finishes
        /// initializing.
        /// </summary>
        private ObjectState initialState;
        /// <summary>
        /// Static, so it holds the eggs of every instance currently being dragged.
        /// </summary>
        private static List<HatchableEgg> draggingEggList = new List<HatchableEgg>();
        private bool initialized;

        public float HatchProgress { get; private set; }

        public static Action OnEggDrag;
        public static Action OnNoEggDragged;

        public override void Initialize()
        {
            // Cleared before the base setup so any ToggleObject call until the scene-initialized
            // event only records its state.
            initialized = false;
            base.Initialize();
            petHideArea = GetComponentInChildren<ActionAreaAttach>();
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            HatchableEggSaveData saveData = data as HatchableEggSaveData;
            // The crack animation is set straight from the saved progress.
            HatchProgress = saveData.HatchProgress;
            SetCrackAnimationProgress(HatchProgress);
            // The saved settings replace the current ones; if they are null, GetSaveData
            // substitutes a default instance.
            visualSettings = saveData.VisualSettings;
            if (Application.isPlaying)
            {
                // The subscription is made only here, so an egg that never receives save data
                // stays in the recording mode of ToggleObject.
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
            }
            UpdateVisual();
        }

        public override SaveData GetSaveData()
        {
            HatchableEggSaveData result = new HatchableEggSaveData(base.GetSaveData() as ItemSaveData)
            {
                HatchProgress = HatchProgress
            };

            // A null setting is replaced with a default one, so the saved data never carries null
            // settings.
            if (visualSettings == null)
            {
                visualSettings = new PetVisualSettings();
            }
            result.VisualSettings = visualSettings;
            return result;
        }

        private void OnSceneInitialized()
        {
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            initialized = true;
            // Replays the recorded state now that the pet's presence can be checked.
            ToggleObject(initialState, true);
        }

        public override void ToggleObject(ObjectState state, bool withChildren = true)
        {
            if (!initialized)
            {
                initialState = state;
                base.ToggleObject(state, withChildren);
            }
            else
            {
                ItemPet pet;
                if (TryGetPet(out pet))
                {
                    base.ToggleObject(state, withChildren);
                    // Scaling the hide area to zero hides the pet inside the egg.
                    petHideArea.transform.localScale = Vector3.zero;
                    pet.SetVisualSettings(visualSettings);
                    // While progress is below 1 the pet is hidden with its children; at 1 it is
                    // left in its current state.
                    if (CanHatch()) { pet.ToggleObject(ObjectState.InActiveAndHiding, true); }
                }
                else
                {
                    // An egg without a pet is hidden whatever state was asked for.
                    base.ToggleObject(ObjectState.InActiveAndHiding);
                }
            }
        }

        public bool HasPet()
        {
            ItemPet pet;
            return TryGetPet(out pet);
        }

        public void SetInitializeState(ObjectState state)
        {
            initialState = state;
            // Before initialization this only records the state; afterwards the pet check applies.
            ToggleObject(initialState);
        }

        public void SetColor(PetColor color)
        {
            visualSettings.Color1 = color;
            UpdateVisual();
        }

        public void SetPattern(PetPattern pattern)
        {
            visualSettings.Pattern = pattern;
            UpdateVisual();
        }

        public void SetHatchProgress(float progress)
        {
            // Clamped to 0..1, so -0.2 is stored as 0 and 1.3 as 1.
            HatchProgress = Mathf.Clamp01(progress);
            SetCrackAnimationProgress(progress);
        }

        public void ChangeToPet()
        {
            ShowPet();
        }

        private bool CanHatch()
        {
            return HatchProgress < 1;
        }

        /// <summary>
        /// The order matters: the pet is freed and activated first, then the egg leaves its
        /// parent's first saveable area and is hidden, and finally the pet attaches itself in the
        /// world.
        /// </summary>
        private void ShowPet()
        {
            UpdatePetVisual();
            // Restoring the scale undoes the zero scale applied in ToggleObject, so the pet is
            // visible again.
            petHideArea.transform.localScale = Vector3.one;
            ActionAreaAttach hideArea;
            ItemPet pet;
            if (TryGetPet(out hideArea, out pet))
            {
                hideArea.InterruptAction(pet);
                pet.ToggleObject(ObjectState.Active, true);
                // Assumes the parent has at least one saveable area.
                parent.GetSaveableAreas()[0].InterruptAction(this);
                LocalSceneManager.Instance.NotifyOrphanItem(this, false);
                // The pet is no longer in the hide area at this point, so ToggleObject hides the
                // egg.
                ToggleObject(ObjectState.InActiveAndHiding, true);
                pet.TryToAttach(null);
            }
        }

        private void SetCrackAnimationProgress(float normalizedProgress)
        {
            // Maps normalized progress onto the animator's time; for example 0.5 with a duration
            // of 2 gives 1.
            crackAnimator.progress = crackAnimator.Duration * normalizedProgress;
            crackAnimator.UpdateMesh();
        }

        /// <summary>
        /// Unity calls this in the editor when inspector values change, which keeps the egg's look
        /// in step with its settings.
        /// </summary>
        private void OnValidate()
        {
            UpdateVisual();
        }

        private void UpdateVisual()
        {
            baseRender.vectorGraphics = assetHolder.GetPatternAsset(visualSettings.Color1, visualSettings.Pattern);
        }
        
        private void UpdatePetVisual()
        {
            ItemPet pet;
            if (TryGetPet(out pet))
            {
                pet.SetVisualSettings(visualSettings);
            }
        }

        private bool TryGetPet(out ItemPet pet)
        {
            ActionAreaAttach petHideArea;
            return TryGetPet(out petHideArea, out pet);
        }

        private bool TryGetPet(out ActionAreaAttach petHideArea, out ItemPet pet)
        {
            pet = null;
            petHideArea = GetComponentInChildren<ActionAreaAttach>();
            // Only the first possessed object is checked; an object that is not a pet gives null
            // and a false result.
            if (petHideArea != null && petHideArea.PossessedObjects.Count > 0)
            {
                pet = petHideArea.PossessedObjects[0] as ItemPet;
            }
            // Unity's object-to-bool conversion turns the pet reference into the result.
            return pet;
        }
        
        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            if (!IsWrapped())
            {
                // The event fires only when the first unwrapped egg starts dragging; the Contains
                // check keeps an egg from being counted twice.
                if (draggingEggList.Count == 0)
                {
                    if (OnEggDrag != null)
                    {
                        OnEggDrag();
                    }
                }
                if (!draggingEggList.Contains(this))
                {
                    draggingEggList.Add(this);
                }
            }
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();
            // An egg is removed even when wrapped, but only an unwrapped egg that empties the list
            // raises OnNoEggDragged.
            if (draggingEggList.Contains(this))
            {
                draggingEggList.Remove(this);
            }
            if (!IsWrapped() && draggingEggList.Count == 0)
            {
                if (OnNoEggDragged != null)
                {
                    OnNoEggDragged();
                }
            }
        }
    }
}
