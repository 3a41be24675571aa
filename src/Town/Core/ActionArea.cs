using DRATEREX.Town.Pets;
using DRATEREX.Town.Holiday;
using ZenvoRix;
#if UNITY_EDITOR
using EasyEditor;
#endif
using DG.Tweening;
using System;
using System.Collections.Generic;
using TypeReferences;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRATEREX.Town.Core
{
    public abstract class ActionArea : MonoBehaviour, IInitializeable, IDPRaycastReceiverSortingProxy
    {
        protected enum AcceptedItemFilterType
        {
            Size = 1,
            ItemType = 2,
            ItemId = 4
        }

        protected enum ActionAreaSortingMode
        {
            Absolute = 0,
            SortingRenderer = 10,
            ExternalSortingProxy = 20,
            // Sorted by hand: the area adds no sorting group of its own.
            Manual = 30
        }

        [Serializable]
        protected struct ActionAreaAbsoluteSortingSettings
        {
#if UNITY_EDITOR
            [EasyEditor.ReadOnly]
#endif
            public string sortingLayerName;
            public int sortingLayerValue;
            public int sortingOrder;
        }

        [Serializable]
        protected struct ActionAreaSortingRendererSettings
        {
            public Renderer sortingRenderer;
            public int sortingOrderOffset;
        }

        [Serializable]
        protected struct ActionAreaExternalSortingProxySettings
        {
            public MonoBehaviour externalSortingProxyObject;
            public IDPRaycastReceiverSortingProxy externalSortingProxy;
            public int sortingOrderOffset;
        }

        [Serializable]
        protected struct ActionAreaSortingShiftingSettings
        {
            public bool isSortingShiftingEnabled;
            public int sortingOrderLevelsToShift;
        }

        // visiblity variables, do not remove
        [HideInInspector]
        public bool visibleAcceptedItems = true;
        public System.Action<ItemDraggable> OnItemHoveringInArea;

#if UNITY_EDITOR
        [EasyEditor.Inspector(group = "General Settings")]
#endif
        [SerializeField]
        protected Collider2D areaCollider;

        [SerializeField]
        protected bool isItemTransitionSmooth;

        [SerializeField]
        protected ItemRotationType itemRotationType;

#if UNITY_EDITOR
        [EasyEditor.Visibility("visibleAcceptedItems", true)]
        [EasyEditor.EnumFlag]
#endif
        [SerializeField]
        protected AcceptedItemFilterType acceptedItemFilterType;

#if UNITY_EDITOR
        [EasyEditor.Visibility("IsFilteredBySize")]
        [EasyEditor.EnumFlag]
#endif
        [SerializeField]
        protected ItemDraggableSize acceptedItemSizes;

#if UNITY_EDITOR
        [EasyEditor.Visibility("IsFilteredByItemType")]
#endif
        [ClassExtends(typeof(ItemDraggable))]
        [SerializeField]
        protected List<ClassTypeReference> acceptedItemTypes;
#if UNITY_EDITOR
        [EasyEditor.Visibility("IsFilteredByItemTypeConsumable")]
#endif
        [SerializeField]
        protected bool filterSpecificFoodItemType;
#if UNITY_EDITOR
        [EasyEditor.Visibility("filterSpecificFoodItemType", true)]
#endif
        [SerializeField]
        protected List<FoodItemTypes> acceptedFoodItemTypes;
#if UNITY_EDITOR
        [EasyEditor.Visibility("IsFilteredByItemId")]
#endif
        [SerializeField]
        protected List<ItemDraggable> acceptedItems;
#if UNITY_EDITOR
        [EasyEditor.Visibility("IsFilteredByItemId")]
#endif
        [SerializeField]
        protected List<ItemDraggable> excludeItems;


        [SerializeField]
        protected bool triggerAnimalPose;

#if UNITY_EDITOR
        [EasyEditor.Visibility("IsTriggeringPose")]
#endif
        [SerializeField]
        protected AnimalLimpManager.AnimalPose animalPose;

#if UNITY_EDITOR
        [EasyEditor.Visibility("IsTriggeringSleepPose")]
#endif
        [SerializeField]
        protected AnimalLimpManager.AnimalSleepDirection sleepDirection = AnimalLimpManager.AnimalSleepDirection.Left;

        [SerializeField]
        protected ActionArea fallbackArea;

#if UNITY_EDITOR
        [EasyEditor.Inspector(group = "Own Sorting Settings")]
        [EasyEditor.Message("This area's coordinates (a position) in the sorting space.", EasyEditor.MessageType.Info)]
#endif
        [SerializeField]
        protected ActionAreaSortingMode ownSortingMode;

#if UNITY_EDITOR
        [EasyEditor.Visibility("IsOwnSortingAbsolute")]
#endif
        [SerializeField]
        protected ActionAreaAbsoluteSortingSettings ownAbsoluteSortingSettings;

#if UNITY_EDITOR
        [EasyEditor.Visibility("IsOwnSortingWithSortingRenderer")]
#endif
        [SerializeField]
        protected ActionAreaSortingRendererSettings ownSortingRendererSettings;

#if UNITY_EDITOR
        [EasyEditor.Visibility("IsOwnSortingWithExternalSortingProxy")]
#endif
        [SerializeField]
        protected ActionAreaExternalSortingProxySettings ownExternalSortingProxySettings;

#if UNITY_EDITOR
        [EasyEditor.Inspector(group = "Possessed Items Sorting Settings")]
        [EasyEditor.Message("Items coordinates (a position) within this area.", EasyEditor.MessageType.Info)]
        [EasyEditor.Message("Absolute sorting for items is managed automatically.", EasyEditor.MessageType.Info, "IsItemsSortingAbsolute")]
#endif
        [SerializeField]
        protected ActionAreaSortingMode itemsSortingMode;

#if UNITY_EDITOR
        [EasyEditor.Visibility("IsItemsSortingWithSortingRenderer")]
#endif
        [SerializeField]
        protected ActionAreaSortingRendererSettings itemsSortingRendererSettings;

#if UNITY_EDITOR
        [EasyEditor.Visibility("IsItemsSortingWithExternalSortingProxy")]
#endif
        [SerializeField]
        protected ActionAreaExternalSortingProxySettings itemsExternalSortingProxySettings;

#if UNITY_EDITOR
        [EasyEditor.Message("Be careful! This option allows you to override standard sorting order by multiple levels. It might" +
            " result with a broken rendering order of your items. It should be used only if other solutions were unsuccessful.",
            EasyEditor.MessageType.Warning, "IsItemsSortingShiftingEnabled")]
        [EasyEditor.Visibility("IsItemsSortingShiftingAllowed")]
#endif
        [SerializeField]
        protected ActionAreaSortingShiftingSettings itemsSortingShiftingSettings;

        protected Dictionary<ItemDraggable, Sequence> itemDraggableSequences = new Dictionary<ItemDraggable, Sequence>();

        protected SaveableObject owner;
        protected ObjectState currentState;

        public Collider2D AreaCollider { get { return areaCollider; } }

        public AnimalLimpManager.AnimalPose AnimalPose
        {
            get { return !triggerAnimalPose ? AnimalLimpManager.AnimalPose.Normal : animalPose; }
        }

        public AnimalLimpManager.AnimalSleepDirection SleepDirection
        {
            get { return sleepDirection; }
        }
        public ActionArea FallbackArea { get { return fallbackArea; } }

        public SaveableObject Owner { get { return owner; } set { owner = value; } }

        protected bool stateAffectsChildren = true;

        public ObjectState CurrentState { get { return currentState; } }

        public virtual void Initialize()
        {
            if (areaCollider == null)
            {
                areaCollider = GetComponent<Collider2D>();
            }
            OnValidate();
        }

        #region Editor Settings

        // These IsVisible methods are provided to an editor tool.
        // The IsVisible methods determine whenever a variable should be shown in editor,
        // based on various factors.

        protected bool IsOwnSortingAbsolute() { return ownSortingMode == ActionAreaSortingMode.Absolute; }
        protected bool IsOwnSortingWithSortingRenderer() { return ownSortingMode == ActionAreaSortingMode.SortingRenderer; }
        protected bool IsOwnSortingWithExternalSortingProxy() { return ownSortingMode == ActionAreaSortingMode.ExternalSortingProxy; }

        protected bool IsItemsSortingAbsolute() { return itemsSortingMode == ActionAreaSortingMode.Absolute; }
        protected bool IsItemsSortingWithSortingRenderer() { return itemsSortingMode == ActionAreaSortingMode.SortingRenderer; }
        protected bool IsItemsSortingWithExternalSortingProxy() { return itemsSortingMode == ActionAreaSortingMode.ExternalSortingProxy; }

        protected bool IsItemsSortingShiftingAllowed() { return IsItemsSortingWithSortingRenderer() || IsItemsSortingWithExternalSortingProxy(); }
        protected bool IsItemsSortingShiftingEnabled() { return itemsSortingShiftingSettings.isSortingShiftingEnabled; }

        public bool IsFilteredBySize() { return (acceptedItemFilterType & AcceptedItemFilterType.Size) == AcceptedItemFilterType.Size; }
        protected bool IsFilteredByItemType() { return (acceptedItemFilterType & AcceptedItemFilterType.ItemType) == AcceptedItemFilterType.ItemType; }
        protected bool IsFilteredByItemId() { return (acceptedItemFilterType & AcceptedItemFilterType.ItemId) == AcceptedItemFilterType.ItemId; }
        protected bool IsFilteredByItemTypeConsumable() { return (acceptedItemFilterType & AcceptedItemFilterType.ItemType) == AcceptedItemFilterType.ItemType && acceptedItemTypes.Find(ctr => { return ctr.Type == typeof(ItemConsumable); }) != null; }

        protected bool IsAnimalAccepted() { return IsItemSizeAccepted(ItemDraggableSize.Animal); }

        protected bool IsTriggeringPose() { return triggerAnimalPose; }
        protected bool IsTriggeringSleepPose() { return AnimalPose == AnimalLimpManager.AnimalPose.Sleep; }

        protected virtual void OnValidate()
        {
            switch (ownSortingMode) {
                case ActionAreaSortingMode.Absolute:
                    {
                        ownAbsoluteSortingSettings = ValidateAbsoluteSortingSettings(ownAbsoluteSortingSettings);
                        break;
                    }

                case ActionAreaSortingMode.ExternalSortingProxy:
                    {
                        ownExternalSortingProxySettings = ValidateExternalSortingProxySettings(ownExternalSortingProxySettings);
                        break;
                    }
            }

            switch (itemsSortingMode) {
                case ActionAreaSortingMode.ExternalSortingProxy:
                    {
                        itemsExternalSortingProxySettings = ValidateExternalSortingProxySettings(itemsExternalSortingProxySettings);
                        break;
                    }
            }

            if (!IsItemsSortingShiftingAllowed()) {
                itemsSortingShiftingSettings.isSortingShiftingEnabled = false;
            }

            if (!Application.isPlaying)
            {
                CheckInvalidClassTypeReferences();
            }

            int areaLayer = LayerMask.NameToLayer("Area");
            gameObject.layer = areaLayer;
        }

        private void CheckInvalidClassTypeReferences()
        {
            foreach (var ctr in acceptedItemTypes)
            {
                if (!string.IsNullOrEmpty(ctr.ClassRef))
                {
                    // We check if the type exists..
                    Type t = Type.GetType(ctr.ClassRef);
                    if (t == null)
                    {
                        string goPath = this.name;

                        if (this.transform.parent != null)
                        {
                            goPath = this.transform.parent.name + "/" + goPath;
                            if (this.transform.parent.parent != null)
                            {
                                goPath = this.transform.parent.parent.name + "/" + goPath;
                            }

                            Debug.LogWarning(string.Format("'{0}' was referenced but class type was not found. On gameobject " + goPath, ctr.ClassRef), this);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Validate the name in accordance to the value provided.
        /// </summary>
        /// <returns>The absolute sorting settings.</returns>
        /// <param name="absoluteSortingSettings">Absolute sorting settings.</param>
        protected ActionAreaAbsoluteSortingSettings ValidateAbsoluteSortingSettings(ActionAreaAbsoluteSortingSettings absoluteSortingSettings)
        {
            absoluteSortingSettings.sortingLayerValue = Mathf.Clamp(absoluteSortingSettings.sortingLayerValue, 0, SortingLayer.layers.Length - 1);
            absoluteSortingSettings.sortingLayerName = SortingLayer.layers[absoluteSortingSettings.sortingLayerValue].name;

            return absoluteSortingSettings;
        }

        /// <summary>
        /// Resolve the sorting proxy from the object provided.
        /// </summary>
        /// <returns>The external sorting proxy settings.</returns>
        /// <param name="externalSortingProxySettings">External sorting proxy settings.</param>
        protected ActionAreaExternalSortingProxySettings ValidateExternalSortingProxySettings(ActionAreaExternalSortingProxySettings externalSortingProxySettings) {
            if (externalSortingProxySettings.externalSortingProxyObject != null) {
                externalSortingProxySettings.externalSortingProxy = externalSortingProxySettings.externalSortingProxyObject.GetComponent<IDPRaycastReceiverSortingProxy>();
                if (externalSortingProxySettings.externalSortingProxy == null) {
                    Debug.LogError("External sorting proxy has to implement IDPRaycastReceiverSortingProxy.");
                    externalSortingProxySettings.externalSortingProxyObject = null;
                }
            }

            return externalSortingProxySettings;
        }
        #endregion

        public virtual void OnItemHovering(ItemDraggable item)
        {
            NotifyListeners(item);
        }

        private void NotifyListeners(ItemDraggable item)
        {
            if (OnItemHoveringInArea != null)
            {
                OnItemHoveringInArea(item);
            }
        }

        public virtual void ToggleArea(ObjectState state, bool withChildren = true)
        {
            if (currentState == state)
            {
                return;
            }

            currentState = state;
            stateAffectsChildren = withChildren;
            if (areaCollider != null)
            {
                areaCollider.enabled = state == ObjectState.Active;
            }
        }

        public virtual bool ForceTriggerAction(ItemDraggable item, Vector2? desiredPosition = null)
        {
            bool triggered = false;
            if (item != null)
            {
                if (CanItemTriggerArea(item, true))
                {
                    OnActionTriggered(item);
                    PositionItem(item, false, desiredPosition);
                    triggered = true;
                }
                else
                {
                    if (fallbackArea != null)
                    {
                        triggered = fallbackArea.TriggerAction(item, false, desiredPosition);
                    }
                }
            }
            return triggered;
        }

        public virtual bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null)
        {
            bool triggered = false;
            if (item != null)
            {
                if (CanItemTriggerArea(item))
                {
                    OnActionTriggered(item);
                    PositionItem(item, useTween, desiredPosition);
                    triggered = true;
                }
                else
                {
                    if (fallbackArea != null)
                    {
                        triggered = fallbackArea.TriggerAction(item, useTween, desiredPosition);
                    }
                }
            }
            return triggered;
        }

        protected virtual void OnActionTriggered(ItemDraggable itemDraggable)
        {
            if (itemDraggable is ItemBlot)
            {
                return;
            }
            itemDraggable.OnItemTriggeredArea(this);
            itemDraggable.OnItemDragStart -= OnActionInterrupted;
            itemDraggable.OnItemDragStart += OnActionInterrupted;
            itemDraggable.OnItemWrapped -= OnItemWrapped;
            itemDraggable.OnItemWrapped += OnItemWrapped;
        }

        public virtual void InterruptAction(ItemDraggable item)
        {
            OnActionInterrupted(item);
        }

        protected virtual void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            TryKillItemDraggableSequence(itemDraggable);
            itemDraggable.OnItemDragStart -= OnActionInterrupted;
            itemDraggable.OnItemWrapped -= OnItemWrapped;
        }

        protected virtual void OnItemWrapped(ItemDraggable item, bool wrapped, bool fromSaveData) {
            if (!fromSaveData) {
                InterruptAction(item);
                TriggerAction(item);
            }
        }

        public virtual bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            if (item is ItemBlot)
            {
                if (Owner is ItemDraggable) { return false; }
                return true;
            }

            bool fitsInArea = !IsFilteredBySize() || IsItemSizeAccepted(item.Size);
            bool correctItemType = !IsFilteredByItemType() || IsItemTypeAccepted(item);
            bool correctItemId = IsFilteredByItemId() && IsItemIdAccepted(item);
            bool isCurrentStateActive = ignoreActiveStatus ? true : currentState == ObjectState.Active;

            if (IsFilteredByItemId())
            {
                if (IsItemIdExclude(item)) { return false; }
                if (!correctItemId && !IsFilteredBySize() && !IsFilteredByItemType()) { return false; } // preventing items which are NOT on the list from being detected by the area
            }

            return ((fitsInArea && correctItemType) || correctItemId) && isCurrentStateActive && item.CanAttachArea(this);
        }

        public virtual bool CanItemTriggerHooverArea(ItemDraggable item)
        {
            return CanItemTriggerArea(item);
        }

        public bool IsItemSizeAccepted(ItemDraggableSize itemSize)
        {
            return (acceptedItemSizes & itemSize) == itemSize;
        }

        public bool IsItemTypeAccepted(ItemDraggable item)
        {
            bool goodType = (acceptedItemTypes.Count == 0 || acceptedItemTypes.Find(t => t != null && t.Type != null && (item.GetType() == t.Type || item.GetType().IsSubclassOf(t.Type))) != null);
            if(goodType && IsFilteredByItemTypeConsumable() && filterSpecificFoodItemType)
            {
                var foodItem = item.GetComponent<ItemConsumable>();
                return foodItem == null || IsItemFoodTypeAccepted(foodItem.FoodType);
            }
            else
            {
                return goodType;
            }
        }

        public bool IsItemFoodTypeAccepted(FoodItemTypes foodtype)
        {
            return acceptedFoodItemTypes.Contains(foodtype);
        }

        public bool IsItemIdAccepted(ItemDraggable item)
        {
            foreach (ItemDraggable draggable in acceptedItems)
            {
                if (draggable == null)
                {
                    return false;
                }

                if (draggable.ItemId == item.ItemId)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsItemIdExclude(ItemDraggable item)
        {
            foreach (ItemDraggable draggable in excludeItems)
            {
                if (draggable.ItemId == item.ItemId)
                {
                    return true;
                }
            }
            return false;
        }

        protected virtual Vector2 GetItemTargetPosition(Vector2 itemPosition, Vector2? desiredPosition = null)
        {
            Vector2 targetPosition = desiredPosition == null ? itemPosition : desiredPosition.Value;

            return GetClampPositionInArea(areaCollider, targetPosition);
        }

        protected Vector2 GetClampPositionInArea(Collider2D area, Vector2 targetPosition)
        {
            if (!area.OverlapPoint(targetPosition))
            {
                if (area is PolygonCollider2D)
                {
                    targetPosition = StreetUtils.FindClosestToPolygonCollider2d(area as PolygonCollider2D, targetPosition);
                }
                else if (area is EdgeCollider2D)
                {
                    targetPosition = StreetUtils.FindClosestToEdgeCollider2d(area as EdgeCollider2D, targetPosition);
                }
                else
                {
                    // The UI button tied to this action-area might be disabled, preventing
                    // a proper ClosestPoint query. Activate the game-object, enable the
                    // collider and restore both afterwards.

                    bool areaEnabled = area.enabled;
                    bool goActive = this.gameObject.activeSelf;

                    this.gameObject.SetActive(true);
                    area.enabled = true;

                    targetPosition = area.bounds.ClosestPoint(targetPosition);

                    area.enabled = areaEnabled;
                    this.gameObject.SetActive(goActive);
                }
            }

            return targetPosition;
        }

        protected virtual Vector2 GetAnimalTargetPositionOffset(ItemDraggable itemDraggable)
        {
            Vector2 positionOffset = Vector2.zero;

            if (triggerAnimalPose && itemDraggable is Animal)
            {
                switch (animalPose)
                {

                    case AnimalLimpManager.AnimalPose.Sit:
                        {
                            positionOffset.y = -((Animal)itemDraggable).HeightBottom;
                            break;
                        }

                    case AnimalLimpManager.AnimalPose.Sleep:
                        {
                            positionOffset.x = ((Animal)itemDraggable).HeightHead * (int)sleepDirection;
                            break;
                        }
                }
            }

            return positionOffset;
        }

        protected virtual void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
        {
            Transform itemTransform = itemDraggable.transform;
            itemTransform.parent = this.transform;
            itemTransform.localPosition = itemTransform.localPosition.CopyChangeZ(0f);
            Vector2 targetPosition = GetItemTargetPosition(itemTransform.position, desiredPosition);

            targetPosition += GetAnimalTargetPositionOffset(itemDraggable);

            if (useTween)
            {
                StartPositionItemSequence(itemDraggable, targetPosition);
            }
            else
            {
                itemTransform.position = targetPosition;
                itemTransform.localPosition = new Vector3(itemTransform.localPosition.x, itemTransform.localPosition.y, 0);
                itemTransform.localEulerAngles = itemDraggable.GetRotationByType(itemRotationType);
                itemTransform.localScale = Vector3.one;
                OnItemPositioned(itemDraggable);
            }
            SortInArea(itemDraggable, targetPosition);
        }

        protected virtual void StartPositionItemSequence(ItemDraggable itemDraggable, Vector2 targetPosition)
        {
            if (itemDraggableSequences.ContainsKey(itemDraggable))
            {
                Debug.LogError("ActionArea: item " + itemDraggable.gameObject.name  + " is trying to start position tween, while it's already in tweening!");
                return;
            }

            Sequence moveSequence = null;
            Transform itemDraggableTransform = itemDraggable.transform;

            Vector2 localPosition = (Vector2)itemDraggableTransform.localPosition;
            Vector2 localTargetPosition = (Vector2)itemDraggableTransform.parent.InverseTransformPoint(targetPosition);
            if (localPosition == localTargetPosition)
            {
                moveSequence = DoPlaceSequence(itemDraggable);
            }
            else
            {
                moveSequence = DoMoveSequence(itemDraggable, localTargetPosition);
            }

            var sq = DOTween.Sequence();
            sq.Join(moveSequence);
            sq.Join(itemDraggable.transform.DOLocalRotate(itemDraggable.GetRotationByType(itemRotationType), moveSequence.Duration(false), RotateMode.Fast));
            itemDraggableSequences.Add(itemDraggable, sq);
        }

        protected virtual Sequence DoPlaceSequence(ItemDraggable itemDraggable)
        {
            return ItemTweener.PlaceItemDraggable(itemDraggable, OnItemPositioned);
        }

        protected virtual Sequence DoMoveSequence(ItemDraggable itemDraggable, Vector3 localTargetPosition)
        {
            if (itemDraggable is ItemBlot)
            {
                return ItemTweener.MoveItemDraggable(itemDraggable, localTargetPosition, true, OnItemPositioned);
            }
            return ItemTweener.MoveItemDraggable(itemDraggable, localTargetPosition, isItemTransitionSmooth, OnItemPositioned);
        }

        protected virtual void OnItemPositioned(ItemDraggable itemDraggable)
        {
            TryKillItemDraggableSequence(itemDraggable);
        }

        public virtual void SortInArea(ISortingProxy sortingProxy, Vector2 position)
        {
            switch (itemsSortingMode) {
                case ActionAreaSortingMode.Absolute:
                    {
                        ObjectSorter.SortInArea(sortingProxy, position);
                        break;
                    }

                case ActionAreaSortingMode.SortingRenderer:
                    {
                        if (itemsSortingRendererSettings.sortingRenderer == null) {
                            Debug.LogError(gameObject.name + " || WRONG !!");
                        }
                        sortingProxy.SetSortingLayerValueAndOrder(SortingLayer.GetLayerValueFromID(itemsSortingRendererSettings.sortingRenderer.sortingLayerID),
                                                                  itemsSortingRendererSettings.sortingRenderer.sortingOrder + itemsSortingRendererSettings.sortingOrderOffset - GetSortingOrderShift());
                        break;
                    }

                case ActionAreaSortingMode.ExternalSortingProxy:
                    {
                        sortingProxy.SetSortingLayerValueAndOrder(itemsExternalSortingProxySettings.externalSortingProxy.GetSortingLayerValue(),
                            itemsExternalSortingProxySettings.externalSortingProxy.GetOrderInLayer() + itemsExternalSortingProxySettings.sortingOrderOffset - GetSortingOrderShift());
                        break;
                    }
            }
        }

        protected int GetSortingOrderShift() {
            int orderShift = 0;

            if (itemsSortingShiftingSettings.isSortingShiftingEnabled) {
                orderShift = itemsSortingShiftingSettings.sortingOrderLevelsToShift * SortedRendererStaticValues.SortingOrderDistancePerLevel;
            }

            return orderShift;
        }

        public virtual int GetSortingLayerValue()
        {
            int value = 0;
            switch (ownSortingMode) {
                case ActionAreaSortingMode.Absolute:
                    {
                        value = ownAbsoluteSortingSettings.sortingLayerValue;
                        break;
                    }

                case ActionAreaSortingMode.SortingRenderer:
                    {
                        value = SortingLayer.GetLayerValueFromID(ownSortingRendererSettings.sortingRenderer.sortingLayerID);
                        break;
                    }

                case ActionAreaSortingMode.ExternalSortingProxy:
                    {
                        if (ownExternalSortingProxySettings.externalSortingProxy == null) {
                            ownExternalSortingProxySettings = ValidateExternalSortingProxySettings(ownExternalSortingProxySettings);
                        }
                        value = ownExternalSortingProxySettings.externalSortingProxy.GetSortingLayerValue();
                        break;
                    }
            }

            return value;
        }

        public virtual int GetOrderInLayer()
        {
            int order = 0;
            switch (ownSortingMode) {
                case ActionAreaSortingMode.Absolute:
                    {
                        order = ownAbsoluteSortingSettings.sortingOrder;
                        break;
                    }

                case ActionAreaSortingMode.SortingRenderer:
                    {
                        order = ownSortingRendererSettings.sortingRenderer.sortingOrder + ownSortingRendererSettings.sortingOrderOffset;
                        break;
                    }

                case ActionAreaSortingMode.ExternalSortingProxy:
                    {
                        order = ownExternalSortingProxySettings.externalSortingProxy.GetOrderInLayer() + ownExternalSortingProxySettings.sortingOrderOffset;
                        break;
                    }
            }

            return order;
        }

        protected void TryKillItemDraggableSequence(ItemDraggable itemDraggable)
        {
            Sequence sequence = null;
            if (itemDraggableSequences.TryGetValue(itemDraggable, out sequence))
            {
                TryKillSequence(sequence);
                itemDraggableSequences.Remove(itemDraggable);
            }
        }

        protected void TryKillSequence(Sequence sequence)
        {
            if (sequence != null && sequence.IsActive())
            {
                sequence.Kill(false);
            }
        }
    }
}
