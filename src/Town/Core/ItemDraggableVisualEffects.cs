/*
 * Drives the look of a draggable item around its SortedRendererController. It places steam,
 * dripping and sparkle effects from the vertical extent of the item's SVG renderers. From Update
 * it runs timed effects: cooking, which fades the SVGs toward a baked colour, steaming and
 * dripping. It plays a dragging effect while the item is held, and can wrap the item in a scaled
 * SVG and resize its box collider to match. Wrap state is saved and restored, and each wrap change
 * is announced through OnWrapEffectToggled. InitializeWrapEffect must run first for the collider
 * to be resized and later restored.
 */
using System;
using System.Collections.Generic;
using SVGImporter;
using UnityEngine;
using ZenvoRix;

namespace DRATEREX.Town.Core
{
    public class ItemDraggableVisualEffects : MonoBehaviour
    {
        /// <summary>
        /// Arguments are (is now wrapped, change came from save data rather than play).
        /// </summary>
        public Action<bool, bool> OnWrapEffectToggled;

        [SerializeField]
        protected SortedRendererController renderController = null;
        public virtual SortedRendererController RenderController
        {
            get => renderController;
            set
            {
                // Subscriptions move from the old controller to the new one, so renderers of a
                // replaced controller stop calling back; steamEffect and drippingEffect must
                // already be assigned, as they are used without a null check.
                UnlistenToSVGsInController(renderController);
                renderController = value;
                ListenToSVGsInController(renderController);

                steamEffect.SetSortingRendererController( renderController );
                drippingEffect.SetSortingRendererController( renderController );
                if(sparkleEffect != null)
                {
                    sparkleEffect.SetSortingRendererController( renderController );
                }

                if(draggingEffect != null)
                {
                    draggingEffect.SetSortingRendererController( renderController );
                }

                UpdateEffectPositions(); // > layers may have changed
            }
        }

        /// <summary>
        /// A controller update can change its top layer or order, so the wrapping SVG is re-sorted
        /// to stay on top.
        /// </summary>
        private void OnRenderControllerUpdated()
        {
            UpdateWrappingSVGRenderOrder();
        }

        private void ListenToSVGsInController(SortedRendererController controller)
        {
            if(controller != null)
            {
                controller.OnControllerUpdated += OnRenderControllerUpdated;

                foreach(var renderer in controller.Renderers)
                {
                    // Only renderers carrying an SVGRenderer are subscribed; other renderers are
                    // ignored.
                    var svgRenderer = renderer.GetComponent<SVGRenderer>();
                    if(svgRenderer != null)
                    {
                        svgRenderer.onVectorGraphicsChanged += OnVectorGraphicsChanged;
                    }
                }
            }
        }

        private void UnlistenToSVGsInController(SortedRendererController controller)
        {
            if(controller != null)
            {
                controller.OnControllerUpdated -= OnRenderControllerUpdated;

                foreach(var renderer in controller.Renderers)
                {
                    // This mirrors the listen step, so it must cover the same renderers the listen
                    // step covered to remove every subscription.
                    var svgRenderer = renderer.GetComponent<SVGRenderer>();
                    if(svgRenderer != null)
                    {
                        svgRenderer.onVectorGraphicsChanged -= OnVectorGraphicsChanged;
                    }
                }
            }
        }

        private void OnVectorGraphicsChanged(SVGAsset asset)
        {
            UpdateEffectPositions();
        }

        protected virtual void UpdateEffectPositions()
        {
            if(renderController != null)
            {
                // Bottom is y offset − (1 − pivot.y) × height and top is y offset + pivot.y ×
                // height, e.g. offset 1, pivot.y 0.25, height 2 gives bottom −0.5 and top 1.5.
                float lowestPoint = float.MaxValue;
                float highestPoint = float.MinValue;
                foreach(var renderer in renderController.Renderers)
                {
                    var svgRenderer = renderer.GetComponent<SVGRenderer>();
                    if(svgRenderer != null && svgRenderer.vectorGraphics != null)
                    {
                        if(svgRenderer.transform.position.y - renderController.transform.position.y - (1f - svgRenderer.vectorGraphics.pivotPoint.y) * svgRenderer.vectorGraphics.bounds.size.y < lowestPoint)
                        {
                            lowestPoint = svgRenderer.transform.position.y - renderController.transform.position.y - (1f - svgRenderer.vectorGraphics.pivotPoint.y) * svgRenderer.vectorGraphics.bounds.size.y;
                        }
                        if(svgRenderer.transform.position.y - renderController.transform.position.y + svgRenderer.vectorGraphics.pivotPoint.y * svgRenderer.vectorGraphics.bounds.size.y > highestPoint)
                        {
                            highestPoint = svgRenderer.transform.position.y - renderController.transform.position.y + svgRenderer.vectorGraphics.pivotPoint.y * svgRenderer.vectorGraphics.bounds.size.y;
                        }
                    }
                }
                // With no SVG that has graphics, both extremes fall back to 0.
                lowestPoint = lowestPoint != float.MaxValue ? lowestPoint : 0f;
                highestPoint = highestPoint != float.MinValue ? highestPoint : 0f;

                // Only y changes: steam goes to the top edge, dripping to the bottom, and sparkle
                // halfway between.
                steamEffect.transform.localPosition = steamEffect.transform.localPosition.CopyChangeY(highestPoint);
                drippingEffect.transform.localPosition = drippingEffect.transform.localPosition.CopyChangeY(lowestPoint);
                if(sparkleEffect != null)
                {
                    sparkleEffect.transform.localPosition = sparkleEffect.transform.localPosition.CopyChangeY((lowestPoint + highestPoint) / 2f);
                }
            }
        }

        [SerializeField]
        protected EffectController steamEffect = null;

        bool isSteaming = false;
        float steamTimer = 0f;

        [SerializeField]
        protected EffectController drippingEffect = null;

        bool isDripping = false;
        float dripTimer = 0f;

        [SerializeField]
        private EffectController sparkleEffect = null;

        [SerializeField]
        private EffectController draggingEffect = null;

        [SerializeField]
        private SVGRenderer wrappingSVG = null;

        [SerializeField]
        private EffectController wrapEffect = null;

        [Serializable]
        public struct WrapEffectData
        {
            public WrapEffectType type;
            public List<SVGAsset> svg;
        }

        [SerializeField]
        private WrapEffectData[] wrapEffectTypes = null;

        bool maintainAspect;

        /// <summary>
        /// The order is cooking colour first, then steam and drip timers; each method returns early
        /// when its effect is idle.
        /// </summary>
        void Update()
        {
            UpdateCookingEffect();
            UpdateSteamingEffect();
            UpdateDrippingEffect();
        }

        /// <summary>
        /// Unwrapping here passes true, so no wrap effect plays and listeners are told the change
        /// came from data.
        /// </summary>
        public virtual void ResetToDefault()
        {
            isCooking = false;
            bakeTimer = 0f;
            isDripping = false;
            isSteaming = false;

            SetSVGRenderColor(Color.white);

            if (draggingEffect != null)
                draggingEffect.Stop();

            if (drippingEffect != null)
                StopDrippingEffect();

            if (sparkleEffect != null)
                sparkleEffect.Stop();

            if (steamEffect != null)
                steamEffect.Stop();

            if(isWrapped)
                UnWrapItem(true);
        }

        bool isCooking = false;
        public bool IsCooking => isCooking;

        /// <summary>
        /// This is kept apart from isCooking: the colour fade stops once bakeTime is reached while
        /// the item still counts as cooking.
        /// </summary>
        bool updateCookingEffect = false;

        [SerializeField]
        Color bakedColor = new Color(0.8f, 0.6f, 0.25f, 1f);
        [SerializeField]
        float bakeTime = 10f;
        float bakeTimer = 0f;

        [SerializeField]
        float steamTime = 10f;

        [SerializeField]
        float drippingTime = 5f;


        private void UpdateCookingEffect()
        {
            if(updateCookingEffect)
            {
                LerpToCookedColor();
            }
        }

        /// <summary>
        /// Repeated calls do nothing while cooking; the steam started here has no time limit (-1).
        /// </summary>
        public void StartCookingEffect(bool playSound = true)
        {
            if(isCooking)
            {
                return;
            }

            isCooking = true;
            updateCookingEffect = true;

            if(playSound)
            {
                ItemSoundManager.Instance.PlayGeneralCooking(transform);
            }

            StartSteamingEffect(-1f);
        }

        public void StopCookingEffect()
        {
            if(isCooking == false)
            {
                return;
            }

            isCooking = false;
            updateCookingEffect = false;
            steamTimer = 0f;
            // Steam still running after cooking stops now ends 3 seconds later, as its timer
            // restarts at 0 with a 3-second limit.
            steamTime = 3f;
        }

        private void LerpToCookedColor()
        {
            // E.g. with bakeTime 10, after 5 seconds the colour is halfway to bakedColor;
            // Color.Lerp clamps the fraction, so a last frame that overshoots still gives
            // bakedColor.
            if (bakeTimer < bakeTime)
            {
                bakeTimer += Time.deltaTime;
            }
            else
            {
                updateCookingEffect = false;
            }
            Color currentColor = Color.Lerp(Color.white, bakedColor, bakeTimer / bakeTime);
            SetSVGRenderColor(currentColor);
        }

        void SetSVGRenderColor(Color c)
        {
            if(renderController != null)
            {
                foreach(Renderer r in renderController.Renderers)
                {
                    SVGRenderer svgRenderer = r.GetComponent<SVGRenderer>();
                    // Renderers tagged "IgnoreChangeColor" keep their colour.
                    if(svgRenderer != null && svgRenderer.tag != "IgnoreChangeColor")
                    {
                        svgRenderer.color = c;
                    }
                }
            }
        }

        public bool IsSteaming => isSteaming;

        private void UpdateSteamingEffect()
        {
            // A steamTime of -1 means steam runs until it is stopped explicitly.
            if(isSteaming && steamTime != -1f)
            {
                if (steamTimer < steamTime)
                {
                    steamTimer += Time.deltaTime;
                }
                else
                {
                    StopSteamingEffect();
                }
            }
        }

        public void StartSteamingEffect(float time = -1f)
        {
            // Steaming and dripping do not run together: starting steam stops any drip.
            if (isDripping)
            {
                StopDrippingEffect();
            }
            // The effect plays only when steaming starts from idle; a repeated call only resets
            // the timer and the limit.
            if(isSteaming == false && steamEffect != null)
            {
                steamEffect.Play(0f);
            }
            steamTimer = 0f;
            steamTime = time;
            isSteaming = true;
        }

        public void StopSteamingEffect()
        {
            if (steamEffect != null)
            {
                steamEffect.Stop();
            }
            isSteaming = false;
        }

        public bool IsDripping => isDripping;

        private void UpdateDrippingEffect()
        {
            // A drip with a time limit ends by showing the sparkle effect; -1 means it drips until
            // stopped.
            if(isDripping && drippingTime != -1f)
            {
                if(dripTimer < drippingTime)
                {
                    dripTimer += Time.deltaTime;
                }
                else
                {
                    StopDrippingEffect();
                    ShowSparkleEffect();
                }
            }
        }

        int dripSoundId = -1;
        public void StartDrippingEffect(float time = -1f)
        {
            if (isDripping == false && drippingEffect != null)
            {
                drippingEffect.Play(0f);
                // The sound id is kept so that StopDrippingEffect can stop this exact sound.
                dripSoundId = LocalSceneManager.Instance.SoundPlayer.Play("WaterDripping", transform);
            }
            dripTimer = 0f;
            drippingTime = time;
            isDripping = true;
        }

        public void StopDrippingEffect()
        {
            if(drippingEffect != null)
            {
                // -1 marks that no drip sound is playing.
                if(dripSoundId != -1)
                {
                    LocalSceneManager.Instance.SoundPlayer.Stop(dripSoundId, -1f);
                    dripSoundId = -1;
                }
                drippingEffect.Stop();
            }
            isDripping = false;
        }

        public float GetDrippingLeftTime()
        {
            // drippingEffect must be assigned here; the result is -1 when it is not playing.
            if(drippingEffect.isPlaying())
            {
                return drippingTime - dripTimer;
            }

            return -1f;
        }

        public void ShowSparkleEffect()
        {
            if(sparkleEffect != null)
            {
                sparkleEffect.Play(0f);
            }
        }

        public void StopSparkleEffect()
        {
            if(sparkleEffect != null)
            {
                sparkleEffect.Stop();
            }
        }

        public void InitializeDraggingEffects(DPDrag2D drag)
        {
            // Drag events are wired only for items with a dragging effect; the
            // unsubscribe-then-subscribe order keeps repeated calls from adding handlers twice.
            if(draggingEffect != null)
            {
                draggingEffect.SetSortingRendererController( renderController );
                drag.OnDragStart -= OnDragStart;
                drag.OnDragEnd -= OnDragEnd;
                drag.OnDragStart += OnDragStart;
                drag.OnDragEnd += OnDragEnd;
            }
        }

        void OnDragStart(DPDrag drag)
        {
            // A wrapped item shows no dragging effect.
            if(!isWrapped && draggingEffect != null)
            {
                draggingEffect.Play(0f);
            }
        }

        void OnDragEnd(DPDrag drag)
        {
            if(!isWrapped && draggingEffect != null)
            {
                draggingEffect.Stop();
            }
        }

        [SerializeField]
        private bool isWrapped = false;
        public bool IsWrapped => isWrapped;

        [SerializeField]
        private WrapEffectType currentWrapType;

        bool canWrap = true;
        public bool CanWrap { get => canWrap; set => canWrap = value; }

        BoxCollider2D dragCollider = null;

        Vector2 itemColliderSize;
        Vector2 itemColliderOffset;

        /// <summary>
        /// Only a BoxCollider2D is handled; for other colliders dragCollider stays null and
        /// wrapping leaves the collider alone. Its original size and offset are stored here for
        /// unwrapping.
        /// </summary>
        public void InitializeWrapEffect(Collider2D dragCollider)
        {
            this.dragCollider = dragCollider as BoxCollider2D;
            if(this.dragCollider != null)
            {
                itemColliderSize = this.dragCollider.size;
                itemColliderOffset = this.dragCollider.offset;
            }
        }

        /// <summary>
        /// Index of the last chosen SVG within its wrap type; it is saved so a reload shows the
        /// same SVG.
        /// </summary>
        int wrapSVGIndex;


        public void WrapItem(WrapEffectType wrapType, bool maintainAspect, int index = -1, bool runtime = true)
        {
            // The SVG is looked up first, so a wrap type with no entry or an empty list stops here
            // before any other check.
            SVGAsset wrapSVG = GetWrapSVG(wrapType, index);

            if(wrapSVG == null)
            {
                return;
            }

            if(canWrap == false)
            {
                return;
            }

            if(wrappingSVG == null)
            {
                Debug.LogError(renderController.transform.name + ": this item is missing wrappingSVG, probably because it has its own custom EffectsManager. Please copy WrappingSvg from prefab into this item.");
                return;
            }

            this.maintainAspect = maintainAspect;

            wrappingSVG.vectorGraphics = wrapSVG;
            isWrapped = true;
            currentWrapType = wrapType;

            UpdateWrappingSVGSize();

            UpdateColliderSize(true);

            // runtime false, as when restoring from save data, is reported to listeners as a
            // change from data.
            NotifyWrapToggled(true, !runtime);
        }

        private SVGAsset GetWrapSVG(WrapEffectType wrapType, int index)
        {
            // The first entry whose type matches decides the result; an empty SVG list there gives
            // null.
            for(int i = 0; i < wrapEffectTypes.Length; i++)
            {
                if(wrapEffectTypes[i].type == wrapType)
                {
                    int arraySize = wrapEffectTypes[i].svg.Count;
                    if(arraySize > 0)
                    {
                        if(index > -1)
                        {
                            wrapSVGIndex = index;
                        }
                        else
                        {
                            // The integer Random.Range excludes its upper bound, so e.g. 3 SVGs
                            // give an index of 0, 1 or 2.
                            wrapSVGIndex = UnityEngine.Random.Range(0, arraySize);
                        }
                        return wrapEffectTypes[i].svg[wrapSVGIndex];
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            return null;
        }

        public void PlayWrapEffect()
        {
            // The Unity object check is false both for an unassigned and for a destroyed effect.
            if(wrapEffect)
            {
                wrapEffect.SetSortingRendererController(renderController);
                wrapEffect.Play(0f);
            }
        }

        public void UnWrapItem(bool fromData = false)
        {
            // Unwrapping from data is silent; only an unwrap during play shows the effect.
            if(fromData == false)
            {
                PlayWrapEffect();
            }

            // The wrapping SVG is cleared only when one is assigned.
            if(wrappingSVG != null)
            {
                wrappingSVG.vectorGraphics = null;
            }
            isWrapped = false;

            UpdateColliderSize(false);

            NotifyWrapToggled(false, fromData);
        }

        private void UpdateWrappingSVGSize()
        {
            if(renderController != null && wrappingSVG != null && wrappingSVG.vectorGraphics != null)
            {
                float lowestPoint = float.MaxValue;
                float highestPoint = float.MinValue;
                float leftMost = float.MaxValue;
                float rightMost = float.MinValue;

                foreach(var renderer in renderController.Renderers)
                {
                    var svgRenderer = renderer.GetComponent<SVGRenderer>();
                    if(svgRenderer != null && svgRenderer.vectorGraphics != null)
                    {
                        // Vertical extent uses positions in the controller's local space, while
                        // the horizontal extent below uses world-space differences.
                        if(renderController.transform.InverseTransformPoint(svgRenderer.transform.position).y - (1f - svgRenderer.vectorGraphics.pivotPoint.y) * svgRenderer.vectorGraphics.bounds.size.y < lowestPoint)
                        {
                            lowestPoint = renderController.transform.InverseTransformPoint(svgRenderer.transform.position).y - (1f - svgRenderer.vectorGraphics.pivotPoint.y) * svgRenderer.vectorGraphics.bounds.size.y;
                        }
                        if(renderController.transform.InverseTransformPoint(svgRenderer.transform.position).y + (svgRenderer.vectorGraphics.pivotPoint.y) * svgRenderer.vectorGraphics.bounds.size.y > highestPoint)
                        {
                            highestPoint = renderController.transform.InverseTransformPoint(svgRenderer.transform.position).y + (svgRenderer.vectorGraphics.pivotPoint.y) * svgRenderer.vectorGraphics.bounds.size.y;
                        }
                        if(svgRenderer.transform.position.x - renderController.transform.position.x - (1f - svgRenderer.vectorGraphics.pivotPoint.x) * svgRenderer.vectorGraphics.bounds.size.x < leftMost)
                        {
                            leftMost = svgRenderer.transform.position.x - renderController.transform.position.x - (1f - svgRenderer.vectorGraphics.pivotPoint.x) * svgRenderer.vectorGraphics.bounds.size.x;
                        }
                        if(svgRenderer.transform.position.x - renderController.transform.position.x + (svgRenderer.vectorGraphics.pivotPoint.x) * svgRenderer.vectorGraphics.bounds.size.x > rightMost)
                        {
                            rightMost = svgRenderer.transform.position.x - renderController.transform.position.x + (svgRenderer.vectorGraphics.pivotPoint.x) * svgRenderer.vectorGraphics.bounds.size.x;
                        }
                    }
                }
                lowestPoint = lowestPoint != float.MaxValue ? lowestPoint : 0f;
                highestPoint = highestPoint != float.MinValue ? highestPoint : 0f;
                leftMost = leftMost != float.MaxValue ? leftMost : 0f;
                rightMost = rightMost != float.MinValue ? rightMost : 0f;

                // The border is added to the scale factor, not multiplied, e.g. items spanning 3
                // over a 2-wide wrap SVG give 3 / 2 + 0.1 = 1.6.
                float borderScale = 0.1f;
                float xScale = (rightMost - leftMost) / wrappingSVG.vectorGraphics.bounds.size.x + borderScale;
                float yScale = (highestPoint - lowestPoint) / wrappingSVG.vectorGraphics.bounds.size.y + borderScale;
                if (maintainAspect)
                {

                    // With aspect kept, the larger factor is used on both axes, e.g. x 1.6 and y
                    // 0.6 give a uniform 1.6, so the wrap covers the item on both axes.
                    float biggestScale = xScale > yScale ? xScale : yScale;
                    wrappingSVG.transform.localScale = Vector3.one * biggestScale;

                    // The pivot of wrap svg is its center at (0.5, 0.5),
                    // when maintainAspect we scale the wrapping svg by scaling both x and y,
                    // so in order to keep its right most edge doesn't change we don't need to change its localPosition.x,
                    // for the same logical we only need to change wrapping svg by the lowest point of svgRenderer
                    wrappingSVG.transform.localPosition = wrappingSVG.transform.localPosition.CopyChangeY(lowestPoint);
                }
                else
                {
                    wrappingSVG.transform.localScale = new Vector3(xScale, yScale, 1f);

                    wrappingSVG.transform.localPosition = wrappingSVG.transform.localPosition.CopyChangeY(lowestPoint);
                }
            }
        }

        private void UpdateColliderSize(bool wrapped)
        {
            if(dragCollider == null)
            {
                return;
            }

            if(wrapped)
            {
                // The wrapped box uses the wrap asset's unscaled bounds, and its centre sits half
                // its height above the wrapping SVG's position.
                dragCollider.size = wrappingSVG.vectorGraphics.bounds.size;
                dragCollider.offset = wrappingSVG.transform.position - dragCollider.transform.position + new Vector3(0f,  dragCollider.size.y / 2f, 0f);
            }
            else
            {
                // A zero stored size means InitializeWrapEffect recorded nothing, so the collider
                // is left as it is.
                if(itemColliderSize != Vector2.zero)
                {
                    dragCollider.size = itemColliderSize;
                    dragCollider.offset = itemColliderOffset;
                }
            }
        }

        private void UpdateWrappingSVGRenderOrder()
        {
            if(wrappingSVG == null)
                return;

            // The wrapping SVG goes onto the controller's top layer, one order above its topmost
            // renderer; the value from GetTopSortingLayerValue is used as an index into
            // SortingLayer.layers.
            wrappingSVG.sortingLayerID = SortingLayer.layers[renderController.GetTopSortingLayerValue()].id;
            wrappingSVG.sortingOrder = renderController.GetTopOrderInLayer() + 1;
        }

        void NotifyWrapToggled(bool wrapped, bool bySaveData)
        {
            OnWrapEffectToggled?.Invoke(wrapped, bySaveData);
        }

        public EffectSaveData GetSaveData()
        {
            EffectSaveData saveData;
            saveData.IsWrapped = isWrapped;
            saveData.WrapType = currentWrapType;
            saveData.WrapSVGIndex = wrapSVGIndex;
            return saveData;
        }

        public void ApplySaveData(EffectSaveData data)
        {
            if(data.IsWrapped)
            {
                // Restoring always keeps the aspect ratio and passes runtime false, so listeners
                // see the change as coming from save data.
                WrapItem(data.WrapType, true, data.WrapSVGIndex, false);
            }
            else
            {
                UnWrapItem(true);
            }
        }
    }
}
