/*
 * Defines three types: a lazily loaded asset that maps flower types to SVG art, a case item that
 * opens and closes on tap, and a flower item whose art and colliders follow its type. The case
 * swaps between open and closed renderer sets and hides its owned areas while closed or wrapped;
 * it resets to closed once the scene finishes initializing. The flower fetches its art through the
 * asset on initialize, type change and load, then sizes its own collider and its areas' colliders
 * to the art bounds; its save data adds the flower type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core {
    [CreateAssetMenu]
    public class FlowerManage : ScriptableObject {
        private const string location = "Managers/FlowerManager";
        private static FlowerManage instance;

        public static FlowerManage Instance {
            get {
                if (instance == null) {
                    // Loaded from resources on first access and cached in the static field; if
                    // loading yields null, the next access tries again.
                    instance = ResourceManager.GetObject<FlowerManage>(location);
                }
                return instance;
            }
        }

        [System.Serializable]
        public struct FlowerItemData {
            public FlowerTypeEnum flowerType;
            public SVGImporter.SVGAsset svgNormal;
        }
        [SerializeField]
        private List<FlowerItemData> listFlowerItemData = new List<FlowerItemData>();

        public static FlowerItemData GetFlowerItemData(FlowerTypeEnum flowerType) {
            // List.Find returns the first match, or a default struct when no entry matches, which
            // is why callers compare the result with default.
            return Instance.listFlowerItemData.Find((data) => data.flowerType == flowerType);
        }
    }

    public class ItemCase : ItemDraggable {
        [SerializeField] private SVGImporter.SVGRenderer[] opennedRenders;

        [SerializeField] private SVGImporter.SVGRenderer[] closedRenders;

        protected bool openned;

        public override void Initialize() {
            base.Initialize();

            if (Application.isPlaying) {
                // Subscribed only in play mode. The handler unsubscribes itself, so it runs once
                // per Initialize.
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
            }
        }

        private void OnSceneInitialized() {
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;

            // The case always starts closed after scene initialization, whatever its earlier state
            // was.
            openned = false;

            if (CurrentState != ObjectState.InActiveAndHiding) {
                ToggleCase(openned);
            }
        }

        public override void ToggleObject(ObjectState state, bool withChildren) {
            base.ToggleObject(state, withChildren);
            if (state != ObjectState.InActiveAndHiding) {
                ToggleCase(openned);
            }
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData, bool withChildren) {
            base.OnWrapEffectToggled(wrapped, bySaveData, withChildren);

            if (!wrapped) {
                ToggleCase(openned);
            }
        }

        protected override void OnItemTap() {
            // The wrap state is read before the base tap handling runs; the case toggles only if
            // it was unwrapped at the moment of the tap.
            bool canOpen = !IsWrapped();

            base.OnItemTap();

            if (canOpen) {
                openned = !openned;
                ToggleCase(openned);
            }
        }

        protected override void ToggleOwnedAreas(ObjectState state, bool withChildren) {
            ObjectState areaState = state;

            // Owned areas are forced hidden while the case is closed or wrapped; otherwise the
            // requested state passes through unchanged.
            if (!openned || IsWrapped()) {
                areaState = ObjectState.InActiveAndHiding;
            }

            base.ToggleOwnedAreas(areaState, withChildren);
        }

        private void ToggleCase(bool open) {
            // Renderers are left alone while wrapped, but the areas are refreshed in either case
            // using the current state.
            if (!IsWrapped()) {
                ToggleRenders(open);
            }

            ToggleOwnedAreas(currentState, true);
        }

        private void ToggleRenders(bool open) {
            // Null entries are skipped; opening enables the open set and disables the closed set,
            // and closing does the reverse.
            for (int i = 0; i < opennedRenders.Length; i++) {
                if (opennedRenders[i] != null) {
                    opennedRenders[i].enabled = open;
                }
            }

            for (int i = 0; i < closedRenders.Length; i++) {
                if (closedRenders[i] != null) {
                    closedRenders[i].enabled = !open;
                }
            }
        }
    }

    public class ItemFlower : ItemDraggable {
        [SerializeField]
        protected FlowerTypeEnum flowerType;
        [SerializeField, HideInInspector]
        private int flowerSVGIndex;
        public FlowerTypeEnum FlowerType { get { return flowerType; } }
        public int FlowerSVGIndex { get { return flowerSVGIndex; } set { flowerSVGIndex = value; } }
        public Color FlowerColor { get; private set; }

        [SerializeField]
        private SVGImporter.SVGRenderer visual;

        public override void Initialize() {
            base.Initialize();

            UpdateVisual();
        }

        public void SetFlowerType(FlowerTypeEnum type) {
            flowerType = type;
            UpdateVisual();
        }

        protected void UpdateVisual() {
            SVGImporter.SVGAsset asset = null;

            var flowerData = FlowerManage.GetFlowerItemData(flowerType);

            // For a type missing from the manager, a message is logged and the current art and
            // colliders stay as they are.
            if (!flowerData.Equals(default(FlowerManage.FlowerItemData))) {
                asset = flowerData.svgNormal;
            } else {
                Debug.Log("Cannot find data of " + flowerType);
            }

            if (asset != null) {
                visual.vectorGraphics = asset;
                UpdateColliders(asset.bounds.size);
            }
        }

        /// <summary>
        /// Each box takes the art size with offset (-w/2, h/2). For art 2 wide and 4 tall, size is
        /// (2,4) and offset (-1,2), so the box spans x -2..0 and y 0..4. Areas without a
        /// BoxCollider2D are skipped.
        /// </summary>
        protected virtual void UpdateColliders(Vector2 svgSize) {
            foreach (var area in ownedAreas) {
                var collider = area.GetComponent<BoxCollider2D>();
                if (collider != null) {
                    collider.size = svgSize;
                    collider.offset = new Vector2(-svgSize.x / 2, svgSize.y / 2);
                }
            }

            {
                // The item's own collider gets the same size and offset as its areas.
                var collider = GetComponent<BoxCollider2D>();
                if (collider != null) {
                    collider.size = svgSize;
                    collider.offset = new Vector2(-svgSize.x / 2, svgSize.y / 2);
                }
            }
        }

        public override void ApplySaveData(SaveData data) {
            var flowerData = (FlowerSaveData)data;

            // The type and art are applied before the base load, so they are in place when the
            // base handling restores id and position. The cast needs FlowerSaveData.
            flowerType = flowerData.flowerType;
            UpdateVisual();

            base.ApplySaveData(data);
        }

        public override SaveData GetSaveData() {
            var flowerData = new FlowerSaveData((ItemSaveData)base.GetSaveData());
            flowerData.flowerType = flowerType;
            return flowerData;
        }
    }
}
