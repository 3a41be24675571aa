/*
 * Makes a town item draggable: it subscribes to the DPDrag2D component's start, drag and end
 * callbacks, raises its own item events, scales the item up and down with tweens, plays sounds and
 * registers the item with the camera controller while it is held. While the item is held it
 * raycasts to notify hovered action areas. On release it raycasts forward, then down, then up, and
 * attaches to the first area that accepts it. A companion visual-effects manager holds the wrap
 * and cooking state, and that state gates sounds, rotations, state toggling and cooking spread
 * through items stacked on each other. Initialize has to run before any drag, because it finds the
 * drag component, the collider and the effect manager that later methods use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZenvoRix;
using EasyEditor;
using DG.Tweening;

namespace DRATEREX.Town.Core
{
    public class ItemDraggable : ItemBase, ICameraBlocker
    {
        public delegate void DraggableItemHandler(ItemDraggable item);

        public event DraggableItemHandler OnItemDragStart;
        public event DraggableItemHandler OnItemDragging;
        public event DraggableItemHandler OnItemDragEnd;

        /// <summary>
        /// Raised from OnWrapEffectToggled with this item, the new wrapped flag and whether the
        /// change came from save data. Reset does not clear it, unlike the three drag events.
        /// </summary>
        public Action<ItemDraggable, bool, bool> OnItemWrapped;

        private const string VISUAL_EFFECT_MANAGER_PATH = "Managers/VisualEffectsManager";

        /// <summary>
        /// Set in InitializeDrag; the drag handlers, plane, camera and pivot methods all assume it
        /// was found.
        /// </summary>
        protected DPDrag2D drag;
        /// <summary>
        /// Keeps the inspector's custom-pivot setting, so that unwrapping can turn the pivot back
        /// on only for items that had it.
        /// </summary>
        private bool customDragPivot = false;

        protected Collider2D inputCollider;

        [SerializeField] protected bool raycastMultipleTransforms = false;
        [SerializeField, Visibility("raycastMultipleTransforms", false)] protected Transform raycastTransform = null;
        [SerializeField, Visibility("raycastMultipleTransforms", true)] protected List<Transform> raycastTransforms = null;
        protected Vector2[] raycastOrigins = null; // Used when raycasting from multiple transforms

        [SerializeField] protected ItemDraggableSize size = ItemDraggableSize.ItemSmall;
        [SerializeField] protected ItemDraggableDensity density = ItemDraggableDensity.Float;

        [SerializeField, Space(10f)] protected LayerMask raycastMask = -1;

        [SerializeField] protected ItemDraggableVisualEffects effectManager;
        [SerializeField] protected List<AnimalAttachPoint> animalAttachPoints;
        [SerializeField] protected List<ItemRotationConfig> rotationConfig;

        // Sounds
        [SerializeField] protected SoundInfo onDragStartSound;
        [SerializeField] protected SoundInfo onDraggingSound;
        [SerializeField] protected SoundInfo onDragEndSound;
        [SerializeField] protected List<SoundInfo> customSounds;

        [SerializeField] protected bool scaleUpOnDrag = true;
        [SerializeField] protected bool canDestroy = true;
        [SerializeField] protected bool canCook = true;

        /// <summary>
        /// Holds -1 when no dragging loop is playing. ToggleDraggingSound uses it to start the loop
        /// at most once per drag and to stop it on release.
        /// </summary>
        protected int onDraggingSoundId = -1;

        [SerializeField] private TownSeason season;
        protected SaveableObject parent;

        protected Sequence scaleSequence;
        [SerializeField] private bool logItemUsedEvent = true;
        /// <summary>
        /// Filled only from save data; read through RealLocalPosition.
        /// </summary>
        private Vector3 realLocalPosition = Vector3.zero;

        /// <summary>
        /// Set from Time.time when a drag starts; the drag-end handler compares against it to
        /// detect a tap.
        /// </summary>
        private float dragStartTime;
        /// <summary>
        /// Cached from the most recent GetSaveData call and sent with the item-used analytics
        /// event.
        /// </summary>
        private string uniqueID;

        #region Properties

        public DPDrag2D Drag
        {
            get { return drag; }
        }

        public ItemDraggableSize Size
        {
            get { return size; }
        }

        public ItemDraggableDensity Density
        {
            get { return density; }
        }

        public ItemDraggableVisualEffects EffectManager
        {
            get { return effectManager; }
        }

        public bool ScaleUpOnDrag
        {
            get { return scaleUpOnDrag; }
        }

        public bool CanDestroy
        {
            get { return canDestroy; }
        }

        public bool CanCook
        {
            get { return canCook; }
        }

        public SoundInfo OnDragEndSound
        {
            get { return onDragEndSound; }
        }

        public TownSeason ItemSeason
        {
            get { return season; }
        }

        public SaveableObject Parent
        {
            get { return parent; }
        }

        public Vector3 RealLocalPosition
        {
            get
            {
                // A stored position within one unit of the local origin counts as unset. For
                // example, a saved (0.5, 0.5, 0) has a magnitude of about 0.71, so the current
                // transform.localPosition is returned instead.
                if (realLocalPosition.magnitude <= 1)
                    return transform.localPosition;

                return realLocalPosition;
            }
        }

        #endregion

        #region Unity

        public override void Initialize()
        {
            // Runs first so every raycast in this class skips the Ignore Raycast layer.
            UpdateRaycastLayerMask();
            // The single raycast transform falls back to this item's own transform in both modes;
            // multi-transform mode also preallocates one origin per transform, and TryToAttach and
            // GetTargetAreaAtPosition reuse that array without resizing. Changing
            // raycastTransforms after Initialize therefore needs the array rebuilt.
            raycastTransform = raycastTransform == null ? transform : raycastTransform;
            // Only the array is sized here; TryToAttach and GetTargetAreaAtPosition fill it before
            // each cast.
            if (raycastMultipleTransforms)
                raycastOrigins = new Vector2[raycastTransforms.Count];

            // Kept for ToggleInputCollider and the wrap effect; ToggleObject skips it when absent.
            inputCollider = GetComponent<Collider2D>();
            // The drag and collider must be in place before AssertValidEffectManager, which hands
            // both to the effect manager.
            InitializeDrag();
            AssertValidEffectManager();
            base.Initialize();
        }

        private void UpdateRaycastLayerMask()
        {
            // Clears one bit and leaves the other layers as set. With the default mask of -1 every
            // layer stays selected except Ignore Raycast.
            raycastMask &= ~(1 << LayerMask.NameToLayer("Ignore Raycast"));
        }
        #endregion

        #region Initialization

        /// <summary>
        /// Initialize all of the drag script's settings and attaches the correct event handlers for dragging this item.
        /// </summary>
        private void InitializeDrag()
        {
            // Handlers are removed before they are added, so calling Initialize again does not
            // subscribe them twice.
            drag = GetComponent<DPDrag2D>();
            if (drag != null)
            {
                drag.OnDragStart -= OnDragStart;
                drag.OnDragging -= OnDragging;
                drag.OnDragEnd -= OnDragEnd;

                drag.OnDragStart += OnDragStart;
                drag.OnDragging += OnDragging;
                drag.OnDragEnd += OnDragEnd;

                drag.Settings.moveSpeed = 3f;
                // Read after moveSpeed is set; OnWrapEffectToggled relies on this value.
                customDragPivot = drag.Settings.customPivot.enabled;
            }

            else
                Debug.LogError("Draggable item with name " + name + " is missing dragscript.");
        }

        private void AssertValidEffectManager()
        {
            // Only runs in play mode, so an effect manager is never created while editing.
            if (!Application.isPlaying)
                return;

            if (effectManager == null)
            {
                // When none is assigned in the inspector, a shared prefab is loaded from
                // resources, instantiated as a child of this item and placed at its origin.
                ItemDraggableVisualEffects prefab = ResourceManager.GetObject<ItemDraggableVisualEffects>(VISUAL_EFFECT_MANAGER_PATH);
                ItemDraggableVisualEffects instantiatedObject = Instantiate<ItemDraggableVisualEffects>(prefab);
                instantiatedObject.transform.parent = transform;
                instantiatedObject.transform.localPosition = Vector3.zero;
                effectManager = instantiatedObject;
            }

            // The renderer controller, the drag and the collider are handed over so the dragging
            // and wrap effects can act on this item.
            effectManager.RenderController = sortedRendererController;
            effectManager.InitializeDraggingEffects(drag);
            effectManager.InitializeWrapEffect(inputCollider);

            // Unsubscribing first avoids a duplicate wrap callback when initialization runs again.
            effectManager.OnWrapEffectToggled -= OnWrapEffectToggled;
            effectManager.OnWrapEffectToggled += OnWrapEffectToggled;
        }

        #endregion

        #region Access
        private void TryAddCustomSound(SoundInfo soundInfo)
        {
            // Skips null sounds and sounds already in the list, so repeated calls add each sound
            // at most once.
            if (soundInfo != null && !customSounds.Contains(soundInfo))
                customSounds.Add(soundInfo);
        }

        /// <summary>
        /// Adds the start, dragging and end sounds to the serialized customSounds list itself and
        /// returns that same list, so callers get every sound this item can play.
        /// </summary>
        public List<SoundInfo> CustomSounds()
        {
            TryAddCustomSound(onDragStartSound);
            TryAddCustomSound(onDraggingSound);
            TryAddCustomSound(onDragEndSound);

            return customSounds;
        }
        #endregion

        #region Object

        /// <summary>
        /// Get strongly typed save data for this specific item.
        /// </summary>
        public override SaveData GetSaveData()
        {
            // The base data is assumed to be ItemSaveData; the fields below are written on top of
            // it.
            ItemSaveData saveData = base.GetSaveData() as ItemSaveData;

            // A local position is saved only while the item is attached to an owner.
            if (parent != null)
                saveData.LocalPosition = new LocalPositionData(this);

            if (effectManager != null)
                saveData.EffectSaveData = effectManager.GetSaveData();

            // Cached for the analytics event logged when a drag starts.
            uniqueID = saveData.UniqueId;
            saveData.ItemSeason = season;

            return saveData;
        }

        /// <summary>
        /// Apply strongly typed save data for this specific item.
        /// </summary>
        public override void ApplySaveData(SaveData data)
        {
            // Base data is applied first, then the effect state, season and saved local position.
            base.ApplySaveData(data);
            ItemSaveData itemSaveData = data as ItemSaveData;

            if (effectManager != null)
                effectManager.ApplySaveData(itemSaveData.EffectSaveData);

            season = itemSaveData.ItemSeason;

            // Old saves may have no local position; realLocalPosition then keeps its value and
            // RealLocalPosition may fall back to the transform.
            if (itemSaveData.LocalPosition != null)
                realLocalPosition = itemSaveData.LocalPosition.realLocalPosition;
        }

        /// <summary>
        /// Reset an item to neutral.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            if (effectManager != null)
                effectManager.ResetToDefault();

            // Stops any running transform tweens, such as the drag scale tweens, before the item
            // is reused.
            transform.DOKill(false);

            // Dropping every subscriber stops listeners from a previous use from getting drag
            // events after the reset.
            OnItemDragStart = null;
            OnItemDragging = null;
            OnItemDragEnd = null;
        }

        public virtual void ResetData()
        {
        }

        public override void ToggleObject(ObjectState state, bool withChildren = true)
        {
            // The collider and effect manager are updated before the early return, so they follow
            // the requested state even when the item is wrapped or already in it. The collider
            // stays enabled only in the Active state, and the effects are hidden only in
            // InActiveAndHiding.
            if (inputCollider != null)
                ToggleInputCollider(state == ObjectState.Active);

            if (effectManager != null)
                effectManager.gameObject.SetActive(state != ObjectState.InActiveAndHiding);

            // A wrapped item keeps its state here; the wrap callback changes its state by calling
            // base.ToggleObject directly.
            if (state == currentState || IsWrapped())
                return;

            base.ToggleObject(state, withChildren);
        }
        #endregion

        #region ActionArea
        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);
            // A newly attached item takes on this item's current cooking state, and the state
            // spreads through the items stacked on it. In edit mode the effect manager may not
            // exist, so this step is skipped.
            if (Application.isPlaying)
                ToggleCookingOnItem(item, effectManager.IsCooking);
        }

        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea(area, item);
            // A detached item and everything stacked on it stop cooking.
            ToggleCookingOnItem(item, false);
        }
        #endregion

        #region Drag
        public void ToggleInputCollider(bool on)
        {
            inputCollider.enabled = on;
        }

        /// <summary>
        /// Counts levels recursively through the items held in this item's saveable areas. An item
        /// holding nothing returns 1. An item holding one empty item returns 2. Each possessed
        /// object is expected to carry an ItemDraggable.
        /// </summary>
        public int GetStackingDepth()
        {
            int maxStackingDepth = 0;
            List<ActionAreaAttach> possssedAreas = GetSaveableAreas();
            foreach (ActionAreaAttach area in possssedAreas)
            {
                foreach (SaveableObject child in area.PossessedObjects)
                {
                    ItemDraggable itemDrag = child.GetComponent<ItemDraggable>();
                    int stackingDepth = itemDrag.GetStackingDepth();
                    if (stackingDepth > maxStackingDepth)
                        maxStackingDepth = stackingDepth;
                }
            }

            return maxStackingDepth + 1;
        }

        public Vector3 GetAnimalAttachOffset(AnimalHandSide handSide)
        {
            // Picks the first attach point whose flag set contains every requested bit. A point
            // flagged for both hands therefore matches a request for either hand.
            AnimalAttachPoint point = animalAttachPoints.Find((p) => { return ((p.handside & handSide) == handSide); });
            // When the item is wrapped or no point matched, the parent's position is used.
            if (IsWrapped() || point.Equals(default(AnimalAttachPoint)))
                return transform.parent.position;

            // The item is briefly hung beneath its attach point and the attach point is moved to
            // the parent's origin. The item's world position then shows where it sits when the
            // attach point meets the parent, measured at unit scale. The item's parent, local
            // position and scale are then put back.
            Transform ogParent = point.attachPoint.parent;
            Vector3 ogPos = transform.localPosition;
            Vector3 originalScale = transform.localScale;
            transform.localScale = Vector3.one;
            point.attachPoint.parent = transform.parent;
            transform.parent = point.attachPoint;
            point.attachPoint.localPosition = Vector3.zero;
            Vector3 position = transform.position;
            transform.parent = point.attachPoint.parent;
            point.attachPoint.parent = ogParent;
            transform.localPosition = ogPos;
            transform.localScale = originalScale;

            return position;
        }

        public virtual Vector3 GetRotationByType(ItemRotationType itemRotationType)
        {
            // Hand types default to plus or minus 42 degrees of z rotation; other types default to
            // zero.
            Vector3 rotation = Vector3.zero;
            if (itemRotationType == ItemRotationType.LeftHand)
                rotation = new Vector3(0, 0, 42);
            else if (itemRotationType == ItemRotationType.RightHand)
                rotation = new Vector3(0, 0, -42);
            // Only unwrapped items use their config list. The first entry of the matching type
            // replaces the default, and its rotationY value is applied as the z angle.
            if (!IsWrapped())
            {
                foreach (ItemRotationConfig rotationCOnfiguration in rotationConfig)
                {
                    if (rotationCOnfiguration.itemRotationType == itemRotationType)
                    {
                        rotation = new Vector3(0, 0, rotationCOnfiguration.rotationY);
                        break;
                    }
                }
            }

            return rotation;
        }

        public virtual void SetDragPlane(DPPlane dragPlane)
        {
            drag.DragAreaController.fallbackPlane = dragPlane;
        }

        public virtual void SetDragCamera(Camera cam)
        {
            drag.Settings.raycastCamera = cam;
        }

        public void ReleaseImmidiately()
        {
            drag.ForceStopDragging();
        }

        /// <summary>
        /// Returns True if the item is wrapped
        /// </summary>
        public virtual bool IsWrapped()
        {
            bool b = true;
            // An item without an effect manager never counts as wrapped.
            return effectManager != null && effectManager.IsWrapped == b;
        }

        public virtual bool CanAttachArea(ActionArea area)
        {
            return true;
        }
        #endregion

        #region DragHandlers
        private void OnDragStart(DPDrag drag)
        {
            FireEvent(OnItemDragStart);
            HandleOnDragStartSpecificActions();
        }

        private void OnDragging(DPDrag drag)
        {
            FireEvent(OnItemDragging);
            HandleOnDraggingSpecificActions();
        }

        private void OnDragEnd(DPDrag drag)
        {
            FireEvent(OnItemDragEnd);
            HandleOnDragEndSpecificActions();
        }

        protected virtual void HandleOnDragStartSpecificActions()
        {
            // Stored for the tap check in the drag-end handler.
            dragStartTime = Time.time;
            // Reset any rotation.
            transform.eulerAngles = GetRotationByType(ItemRotationType.Drag);

            // Scale up the item.
            if (scaleUpOnDrag)
            {
                // Running tweens on the transform and the last scale sequence are stopped first,
                // so the new scale-up does not fight a scale-down still in progress.
                transform.DOKill(false);
                TryKillScaleSequence();
                scaleSequence = ItemTweener.ScaleUpItemDraggable(this);
            }

            // The camera follows the item until the drag ends, when the end handler removes it
            // again.
            LocalSceneManager.Instance.CameraController.AddDynamicTarget(this);

            // Sounds
            if (onDragStartSound != null && !effectManager.IsWrapped)
                ItemSoundManager.Instance.PlayCustomItemSound(onDragStartSound.name, transform, true);
            else
                ItemSoundManager.Instance.PlayGeneralPickUp(transform);

            // Analytics
            TryLogUsedEvent();
        }

        protected virtual void HandleOnDraggingSpecificActions()
        {
            // Runs on every drag update, so hover notifications repeat while the item is held.
            TriggerHooverAreas();

            ToggleDraggingSound(true);
        }

        protected virtual void HandleOnDragEndSpecificActions()
        {
            // A drag shorter than 0.2 seconds counts as a tap, which unwraps a wrapped item before
            // the attach attempt below.
            if(Time.time - dragStartTime < 0.2f)
                OnItemTap();

            // Uses the item's raycast transforms at its released position, with no ignored types.
            TryToAttach();

            if (scaleUpOnDrag)
            {
                TryKillScaleSequence();
                scaleSequence = ItemTweener.ScaleDownItemDraggable(this);
            }

            // Matches the AddDynamicTarget call made when the drag started.
            LocalSceneManager.Instance.CameraController.RemoveDynamicTarget(this);

            ToggleDraggingSound(false);
        }

        protected void ToggleDraggingSound(bool on)
        {
            if (on)
            {
                // The sentinel check keeps repeated dragging updates from starting the loop again.
                // Wrapped items stay silent.
                if (!IsWrapped() && onDraggingSound != null && onDraggingSoundId == -1)
                    onDraggingSoundId = ItemSoundManager.Instance.PlayCustomItemSound(onDraggingSound.name, transform, true);
            }

            else
            {
                if (onDraggingSoundId != -1)
                    ItemSoundManager.Instance.StopCustomItemSound(onDraggingSoundId);

                onDraggingSoundId = -1;
            }
        }

        protected virtual void TriggerHooverAreas()
        {
            List<ActionArea> hoveringAreas;
            // Hover uses only the single raycast transform, even when multiple transforms are
            // configured.
            if (SortedRaycaster.RaycastForwardUnsorted((Vector2)raycastTransform.position, raycastMask, out hoveringAreas))
            {
                foreach (ActionArea area in hoveringAreas)
                {
                    // Areas on this item's own slots and areas under its own hierarchy are
                    // skipped, so an item never hovers over itself.
                    if (IsOwnSlot(area) == false && IsParentOf(area.transform) == false)
                    {
                        if (area.CanItemTriggerHooverArea(this))
                        {
                            area.OnItemHovering(this);
                            // Areas are told about the hover either way, but the subclass hook
                            // runs only for unwrapped items.
                            if (!IsWrapped())
                                OnHoveringOverArea(area);
                        }
                    }
                }
            }
        }

        protected virtual void OnHoveringOverArea(ActionArea area)
        {
        }

        public virtual void TryToAttach(List<Type> ignoredAreaTypes = null,
            Vector2? desiredPosition = null, bool useTween = true)
        {
            List<ActionArea> curAreas;
            List<RaycastHit2D> hits;
            // A desired position replaces the single raycast origin. It also turns off the
            // multi-transform cast below, so the check runs from exactly that point.
            Vector2 pos = (!desiredPosition.HasValue) ? (Vector2)raycastTransform.position : desiredPosition.Value;
            bool areaTriggered = false;

            // raycast forwards
            if (raycastMultipleTransforms && !desiredPosition.HasValue)
            {
                for (int i = 0; i < raycastTransforms.Count; i++)
                    raycastOrigins[i] = raycastTransforms[i].position;

                // The sorted forward cast returns areas together with hits, and the loop reads
                // hits at the same index as each area.
                SortedRaycaster.RaycastForwardSorted(raycastOrigins, raycastMask, out curAreas, out hits);
            }
            else
            {
                SortedRaycaster.RaycastForwardSorted(pos, raycastMask, out curAreas, out hits);
            }

            if (curAreas != null)
            {
                for (int i = 0; i < curAreas.Count; i++)
                {
                    // Each of the three passes skips the item's own areas, areas with an ignored
                    // type, and cooking areas the item may not enter. A pass ends at the first
                    // area whose TriggerAction returns true.
                    if (IsOwnSlot(curAreas[i]) || IsParentOf(curAreas[i].transform))
                        continue;

                    if (!IsAreaIgnored(curAreas[i], ignoredAreaTypes) && AcceptedForCooking(curAreas[i]))
                    {
                        areaTriggered = curAreas[i].TriggerAction(this, useTween, hits[i].point);
                        if (areaTriggered)
                            break;
                    }
                }
            }

            // raycast 1 down
            if (!areaTriggered && SortedRaycaster.RaycastDownUnsorted(pos, raycastMask, out curAreas, out hits))
            {
                for (int i = 0; i < curAreas.Count; i++)
                {
                    if (IsOwnSlot(curAreas[i]) || IsParentOf(curAreas[i].transform))
                        continue;

                    if (!IsAreaIgnored(curAreas[i], ignoredAreaTypes) && AcceptedForCooking(curAreas[i]))
                    {
                        areaTriggered = curAreas[i].TriggerAction(this, useTween, hits[i].point);
                        if (areaTriggered)
                            break;
                    }
                }
            }

            // raycast 1 up
            if (!areaTriggered && SortedRaycaster.RaycastUpUnsorted(pos, raycastMask, out curAreas, out hits))
            {
                for (int i = 0; i < curAreas.Count; i++)
                {
                    if (IsOwnSlot(curAreas[i]) || IsParentOf(curAreas[i].transform))
                        continue;

                    if (!IsAreaIgnored(curAreas[i], ignoredAreaTypes) && AcceptedForCooking(curAreas[i]))
                    {
                        areaTriggered = curAreas[i].TriggerAction(this, useTween, hits[i].point);
                        if (areaTriggered)
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Predicts, without triggering anything, which area the item would land on if it were
        /// moved to the given position. Only forward and down casts are used. An area that refuses
        /// the item can still offer its fallback area.
        /// </summary>
        public ActionArea GetTargetAreaAtPosition(Vector2 position, List<Type> ignoredAreaTypes = null)
        {
            List<ActionArea> curAreas;
            List<RaycastHit2D> hits;
            ActionArea targetArea = null;
            // Every raycast origin is shifted by this offset. For example, with the item at (2, 0)
            // and the target (5, 1), the offset is (3, 1), so an origin at (2.2, -0.5) is cast
            // from (5.2, 0.5).
            Vector2 localOffset = position - (Vector2)transform.position;

            // raycast forwards
            if (raycastMultipleTransforms)
            {
                for (int i = 0; i < raycastTransforms.Count; i++)
                    raycastOrigins[i] = (Vector2)raycastTransforms[i].position + localOffset;


                SortedRaycaster.RaycastForwardSorted(raycastOrigins, raycastMask, out curAreas, out hits);
            }
            else
            {
                SortedRaycaster.RaycastForwardSorted((Vector2)raycastTransform.position + localOffset, raycastMask, out curAreas, out hits);
            }

            if (curAreas != null)
            {
                for (int i = 0; i < curAreas.Count; i++)
                {
                    if (IsOwnSlot(curAreas[i]) || IsParentOf(curAreas[i].transform))
                        continue;

                    if (!IsAreaIgnored(curAreas[i], ignoredAreaTypes) && AcceptedForCooking(curAreas[i]))
                    {
                        // The false argument is passed to every CanItemTriggerArea call here; the
                        // area is only checked, and TriggerAction is never called.
                        if (curAreas[i].CanItemTriggerArea(this, false))
                        {
                            targetArea = curAreas[i];
                            break;
                        }
                        else if (curAreas[i].FallbackArea != null && curAreas[i].FallbackArea.CanItemTriggerArea(this, false))
                        {
                            targetArea = curAreas[i].FallbackArea;
                            break;
                        }
                    }
                }
            }

            // raycast 1 down
            if (targetArea == null && SortedRaycaster.RaycastDownUnsorted((Vector2)raycastTransform.position + localOffset, raycastMask, out curAreas, out hits))
            {
                for (int i = 0; i < curAreas.Count; i++)
                {
                    Debug.Log (curAreas[i].name);
                    if (IsOwnSlot(curAreas[i]) || IsParentOf(curAreas[i].transform))
                        continue;

                    if (!IsAreaIgnored(curAreas[i], ignoredAreaTypes) && AcceptedForCooking(curAreas[i]))
                    {
                        if (curAreas[i].CanItemTriggerArea(this, false))
                        {
                            targetArea = curAreas[i];
                            break;
                        }
                        else if (curAreas[i].FallbackArea != null && curAreas[i].FallbackArea.CanItemTriggerArea(this, false))
                        {
                            targetArea = curAreas[i].FallbackArea;
                            break;
                        }
                    }
                }
            }

            return targetArea;
        }

        private bool AcceptedForCooking(ActionArea area)
        {
            // Items allowed to cook may go anywhere. Other items are refused only by areas owned
            // by a draggable item that is cooking right now.
            if (canCook)
                return true;

            if (area.Owner != null && area.Owner is ItemDraggable)
            {
                ItemDraggable item = area.Owner as ItemDraggable;
                return !item.effectManager.IsCooking;
            }
            return true;
        }

        private bool IsAreaIgnored(ActionArea area, List<Type> ignoredAreaTypes)
        {
            bool isAreaIgnored = false;
            if (ignoredAreaTypes != null)
            {
                Type areaType = area.GetType();
                for (int i = 0; i < ignoredAreaTypes.Count; i++)
                {
                    // Matches the exact type or any subclass, so ignoring a base area type also
                    // ignores everything derived from it.
                    if (areaType == ignoredAreaTypes[i] || areaType.IsSubclassOf(ignoredAreaTypes[i]))
                    {
                        isAreaIgnored = true;
                        break;
                    }
                }
            }

            return isAreaIgnored;
        }

        public virtual void OnItemTriggeredArea(ActionArea area)
        {
        }

        /// <summary>
        /// Gets called when a draggable gets attached to an area.
        /// </summary>
        public virtual void OnAttachedToArea(ActionArea area)
        {
            // The owner becomes the parent whose presence makes GetSaveData store a local
            // position.
            parent = area.Owner;

            if (area is ActionAreaAnimalHandSlot)
                HandleOnAttachedToAnimalHand(parent as Animal);
        }

        /// <summary>
        /// Gets called if the draggable item is dragged away from an area that it is attached to.
        /// </summary>
        public virtual void OnDetachedFromArea(ActionArea area)
        {
            // The parent is cleared only if it still belongs to this area, so a late detach from
            // an old area does not wipe a parent set by a newer attach.
            if (Parent == area.Owner)
                parent = null;

            if (area is ActionAreaAnimalHandSlot)
                HandleOnDetachedFromAnimalHand();
        }

        public virtual void OnOnItemPositioned(ActionArea area)
        {
        }

        protected virtual void HandleOnAttachedToAnimalHand(Animal animal)
        {
        }

        protected virtual void HandleOnDetachedFromAnimalHand()
        {
        }

        /// <summary>
        /// Destroy any on-going things.
        /// </summary>
        protected virtual void OnDestroy()
        {
            // Tweens are stopped so none keep running on this item's transform after it is
            // destroyed.
            TryKillScaleSequence();
            transform.DOKill(false);
        }
        #endregion

        #region Visual Effects
        protected virtual void OnWrapEffectToggled(bool wrapped, bool bySaveData)
        {
            // Wrapping also stops every ongoing cooking, dripping, sparkle and steaming effect.
            OnWrapEffectToggled(wrapped, bySaveData, true);
            if (wrapped)
            {
                effectManager.StopCookingEffect();
                effectManager.StopDrippingEffect();
                effectManager.StopSparkleEffect();
                effectManager.StopSteamingEffect();
            }
        }

        protected virtual void OnWrapEffectToggled(bool wrapped, bool bySaveData, bool withChildren)
        {
            // Calls base.ToggleObject directly, because this class's ToggleObject override returns
            // early while the item is wrapped.
            ObjectState objectState = wrapped ? ObjectState.Active : ObjectState.Visible;
            base.ToggleObject(objectState, withChildren);
            if (OnItemWrapped != null)
                OnItemWrapped(this, wrapped, bySaveData);

            // The custom drag pivot is off while wrapped. It comes back on when unwrapped, but
            // only for items that had it enabled at initialization.
            if (customDragPivot)
                drag.Settings.customPivot.enabled = !wrapped;

            // A wrapped item goes quiet right away, even in the middle of a drag.
            if (wrapped)
                ToggleDraggingSound(false);
        }

        protected virtual void OnItemTap()
        {
            // Tapping a wrapped item unwraps it and plays the wrapping sound; tapping an unwrapped
            // item does nothing here.
            if (IsWrapped())
            {
                effectManager.UnWrapItem(false);
                ItemSoundManager.Instance.PlayGeneralWrapping(transform);
            }
        }
        #endregion

        #region Events
        protected void FireEvent(DraggableItemHandler eventToFire)
        {
            // The null check covers events with no subscribers.
            if (eventToFire != null)
                eventToFire(this);
        }
        #endregion

        #region ScaleTween
        public void TryKillScaleSequence()
        {
            // The IsActive check skips sequences that were already killed or finished.
            if (scaleSequence != null && scaleSequence.IsActive())
                scaleSequence.Kill();
        }
        #endregion

        #region Cooking
        /// <summary>
        /// Sets the cooking effect on one item and then on everything stacked on it. Items without
        /// an effect manager are skipped, but their stacked items are still visited.
        /// </summary>
        private void ToggleCookingOnItem(ItemDraggable item, bool canCook)
        {
            if (item != null)
            {
                if (item.EffectManager != null)
                {
                    if (canCook)
                        item.EffectManager.StartCookingEffect(true);
                    else
                        item.EffectManager.StopCookingEffect();
                }

                ToggleCookingAttachedItemChildren(item, canCook);
            }
        }

        private void ToggleCookingAttachedItemChildren(ItemDraggable item, bool canCook)
        {
            // Recurses through each possessed object that is an ItemDraggable, so nested stacks of
            // any depth change together.
            List<ActionAreaAttach> myAreas = item.GetSaveableAreas();
            foreach (ActionAreaAttach area in myAreas)
            {
                foreach (SaveableObject child in area.PossessedObjects)
                {
                    ItemDraggable childItem = child as ItemDraggable;
                    if (childItem != null)
                        ToggleCookingOnItem(childItem, canCook);
                }
            }
        }
        #endregion

        #region Analytics
        private void TryLogUsedEvent()
        {
            // Sends the item id together with the uniqueID cached by the last GetSaveData call.
            if (logItemUsedEvent)
            {
                string itemName = ItemTypeHelper.GetItemName(itemId);
                TownAnalyticsHelper.LogItemUsed (itemId, uniqueID);            }
        }
        #endregion

        #region Inner Classes
        /// <summary>
        /// Pairs an attach transform with the animal hand sides it serves. The side is a flag set,
        /// so one point can serve several sides, as GetAnimalAttachOffset's bit check expects.
        /// </summary>
        [Serializable]
        public struct AnimalAttachPoint
        {
            public Transform attachPoint;
            [EnumFlag]
            public AnimalHandSide handside;
        }
        #endregion
    }
}
