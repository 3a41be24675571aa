/*
 * Runs the slide-out animal dock: a button opens or shuts it, the camera moves with it, and one
 * finger can drag the dock's animal row sideways. A drag listens on DPInput only from touch-down
 * to touch-up. While dragging, the row moves with a drag ratio that weakens past the row's ends,
 * and on release it snaps back by tween. isAnimating locks toggling until the camera callback
 * runs, and an open dock closes itself when the InvokeHelper timer ends; drags and category
 * changes restart that timer. The row's x position is saved with the dock and restored, clamped,
 * once the scene is initialized.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class AnimalDock : SaveableObjectStatic, ICameraBlocker
    {
		/// <summary>
		/// Exposes the rise time so AnimalDockArea can time each animal's vertical tween from half
		/// of it.
		/// </summary>
		public static float RisingDuring { get { return risingDuration; } }
		
		[SerializeField]private CameraController cameraController;
        [SerializeField]private Camera targetCamera;
        [SerializeField]private SoundPlayer soundPlayer;
        [SerializeField]private AnimalDockArea animalDockArea;
        [SerializeField]private AnimalDockButton animalDockButton;
        [SerializeField]private AnimalCategoryButton animalCategoryButton;

        private const float risingDuration = 0.7f;
        /// <summary>
        /// Used in two places: as the overshoot past a row end at which drag movement falls to
        /// zero, and as the auto-close delay passed to InvokeHelper.
        /// </summary>
        private const float maxScrollOffset = 10f;
		private bool isOpen;
        private bool isAnimating;
        private bool isTouched;
        /// <summary>
        /// -1 means no finger owns the drag; OnTouch starts a drag only while it is -1.
        /// </summary>
        private int touchFingerId = -1;
        
        private float leftBorder;
        private float rightBorder;
        /// <summary>
        /// World-space width of the camera view, measured once in Initialize; the row can scroll
        /// only when AreaWidth exceeds it.
        /// </summary>
        private float cameraHorizontalWidth;
        
        private Vector3 touchingPosition;
        /// <summary>
        /// Handle of the pending auto-close call, kept so it can be cancelled and rescheduled.
        /// </summary>
        private IEnumerator dockGoDownInvoke;
        /// <summary>
        /// Holds the latest snap-back or recentre tween so a new touch can kill it before dragging.
        /// </summary>
        private Tweener dockScrollBackTween;

        private DPRaycastReceiver dpRaycastReceiver;
        private AnimalCategory currentCategory;
        private bool EnableCategoryButton { get { return TownGameSettings.EnableAnimalCategoryButton && animalCategoryButton != null; }}

		public override void Initialize()
		{
			base.Initialize();

			// The width is the x distance between the viewport's bottom-left and top-right
			// corners, in world units.
			cameraHorizontalWidth = targetCamera.ViewportToWorldPoint(Vector2.one).x - targetCamera.ViewportToWorldPoint(Vector2.zero).x;
			dpRaycastReceiver = GetComponent<DPRaycastReceiver>();
			dpRaycastReceiver.OnTouch += OnTouch;

			animalDockButton.Initialize();
			animalDockButton.OnButtonTouch += ToggleAnimalDock;

			InitializeAnimalCategory();

			LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
			// The dock starts inactive; the saved scroll position is applied later, in
			// OnSceneInitialized.
			ToggleObject(ObjectState.InActive, true);
		}

		private void OnSceneInitialized()
        {
            // Unsubscribes itself so that a later scene initialization does not apply the saved
            // position again.
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            if (Application.isPlaying)
            {
                if (SaveData != null)
                {
                    var dockData = SaveData as DockData;
                    if (dockData != null)
                    {
                        // A saved zero vector counts as no saved position, and the row stays where
                        // it is.
                        if (dockData.Position != default(Vector3))
                        {
                            Vector2 curPosition = animalDockArea.transform.localPosition;
                            curPosition.x = dockData.Position.x;
                            // Clamps the saved x into the scrollable range. Example: six animals
                            // give AreaWidth 36, and with a camera width of 20 the limit is
                            // (36-20)/2 = 8, so a saved 12 becomes 8 and -12 becomes -8. A row no
                            // wider than the camera is centred at 0.
                            if (animalDockArea.AreaWidth > cameraHorizontalWidth)
                            {
                                float horizontalOffset = (animalDockArea.AreaWidth - cameraHorizontalWidth)/2f;
                                if (curPosition.x > horizontalOffset)
                                {
                                    curPosition.x = horizontalOffset;
                                }
                                else if (curPosition.x < -horizontalOffset)
                                {
                                    curPosition.x = -horizontalOffset;
                                }
                            }
                            else
                            {
                                curPosition.x = 0f;
                            }
                            animalDockArea.transform.localPosition = curPosition;
                        }
                    }
                }
                
                // Starts the button's idle-pulse timer, since the dock begins closed.
                animalDockButton.ResetScaleTween();
                soundPlayer.Initialize();
            }
        }

        private void OnDestroy()
        {
            ClearTween();
            // Also removes the DPInput handlers, in case the dock is destroyed in the middle of a
            // drag.
            dpRaycastReceiver.OnTouch -= OnTouch;
            DPInput.Instance.OnTouching -= OnTouching;
            DPInput.Instance.OnTouchUp -= OnTouchUp;
            animalDockButton.OnButtonTouch -= ToggleAnimalDock;
        }
        
        public void OnTouch(DPRaycastHit touch)
        {
            // A second finger that lands during an active drag is ignored, so only the first
            // finger scrolls.
            if (!isTouched && touchFingerId == -1)
            {
                isTouched = true;
                if (dockScrollBackTween != null)
                {
                    // Stops any snap-back so it does not fight the new drag.
                    dockScrollBackTween.Kill();
                }
                touchFingerId = touch.touch.fingerId;
                // Move and up events are followed only for the length of this drag; OnTouchUp and
                // closing the dock remove these handlers.
                DPInput.Instance.OnTouching += OnTouching;
                DPInput.Instance.OnTouchUp += OnTouchUp;
                touchingPosition = touch.worldPosition;
            }
        }

        public void OnTouching(DPTouch touch)
        {
            // Events from other fingers pass through unused.
            if (isTouched && touch.fingerId == touchFingerId)
            {
                Vector3 lastWorldPos = touchingPosition;
                touchingPosition = targetCamera.ScreenToWorldPoint(touch.touchPosition);
                // This is the finger's motion in world x since the last event; touchingPosition
                // becomes the new reference point.
                float intervalX = touchingPosition.x - lastWorldPos.x;
                float distance = 0f;
                // distance is how far the row already sits beyond its scroll limit, and it is
                // negative while inside the limit. Example: AreaWidth 30, camera width 20 and
                // local x 8 give 8 - 5 = 3. GetRatio then returns 1 - 3/10 = 0.7, so a 1-unit
                // finger move shifts the row by 0.7.
                if (animalDockArea.AreaWidth > cameraHorizontalWidth)
                {
                    Vector3 areaPos = animalDockArea.transform.localPosition;
                    distance = Mathf.Abs(areaPos.x) - (animalDockArea.AreaWidth - cameraHorizontalWidth)/2f;
                }
                else
                {
                    // A row narrower than the camera has no free range, so any offset from 0
                    // counts as overshoot.
                    distance = Mathf.Abs(animalDockArea.transform.localPosition.x);
                }
                float ratio = GetRatio(distance, maxScrollOffset);
                animalDockArea.transform.position += new Vector3(intervalX * ratio, 0f, 0f);
                // Each drag step postpones the auto-close.
                ResetGoDownInvoke();
            }
        }

        public void OnTouchUp(DPTouch touch)
        {
            // Only the finger that started the drag can end it.
            if (isTouched && touch.fingerId == touchFingerId)
            {
                isTouched = false;
                touchFingerId = -1;
                DPInput.Instance.OnTouching -= OnTouching;
                DPInput.Instance.OnTouchUp -= OnTouchUp;
                
                // Stays null while the row is inside its limits; then no tween runs and the row
                // stays put.
                float? scrollEnd = null;
                float areaExcessWidth = animalDockArea.AreaWidth - cameraHorizontalWidth;
                if (areaExcessWidth > 0)
                {
                    leftBorder = areaExcessWidth/2f;
                    rightBorder = -leftBorder;
                    Vector3 dockLocalPos = animalDockArea.transform.localPosition;
                    // A row past the left limit (positive x) snaps back to +limit, and one past
                    // the right limit snaps to -limit, over 0.5.
                    if (dockLocalPos.x > leftBorder)
                    {
                        scrollEnd = leftBorder;
                    }
                    else if (animalDockArea.transform.localPosition.x < rightBorder)
                    {
                        scrollEnd = rightBorder;
                    }
                }
                else
                {
                    // A row no wider than the camera always recentres on release.
                    scrollEnd = 0f;
                }

                if (scrollEnd != null)
                {
                    dockScrollBackTween = animalDockArea.transform.DOLocalMoveX(scrollEnd.Value, 0.5f);
                }
            }
        }

        /// <summary>
        /// Maps overshoot to drag strength: 1 at or below 0, 0 at or beyond maxDistance, and linear
        /// in between, so 5 of 10 gives 0.5.
        /// </summary>
        private float GetRatio(float curDistance, float maxDistance)
        {
            float ratio = 1f;
            if (curDistance <= 0f)
            {
                ratio = 1f;
            }
            else if (curDistance >= maxDistance)
            {
                ratio = 0f;
            }
            else
            {
                ratio = 1f - curDistance/maxDistance;
            }
            return ratio;
        }

        protected override void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemInPositionInOwnedArea(area, item);

            // Each item placed in the dock's owned area gets an AnimalDockable that links back to
            // this dock.
            var animalDockable = item.gameObject.AddComponent<AnimalDockable>();
            animalDockable.Initialize(this);
        }

        private void ToggleAnimalDock()
        {
            // Presses are ignored while the camera is moving; OnDockRiseAndFallOver clears the
            // flag.
            if (!isAnimating)
            {
                isOpen = !isOpen;
                isAnimating = true;

                if (isOpen)
                {
                    animalDockButton.StopScale();
                    // Opening always returns to the All category, without a tween.
                    ChangeCategoryTo(AnimalCategory.All, false);
                }
                else
                {
                    // Closing drops any drag in progress, with its move and up listeners, so no
                    // finger keeps scrolling a hidden shelf.
                    isTouched = false;
                    touchFingerId = -1;
                    DPInput.Instance.OnTouching -= OnTouching;
                    DPInput.Instance.OnTouchUp -= OnTouchUp;
                    InvokeHelper.CancelInvoke(dockGoDownInvoke);
                }

                // The camera, animals, sounds and category button all start together; the camera
                // move's completion runs OnDockRiseAndFallOver.
                cameraController.CameraDownOrUp(isOpen, risingDuration, OnDockRiseAndFallOver);
                animalDockArea.MoveAnimals(isOpen);
                soundPlayer.Play("AnimalDockButton");
                soundPlayer.Play("AnimalDock");
                ToggleCategoryButton(isOpen);
            }
        }

        private void OnDockRiseAndFallOver()
        {
            // The area switches state only after the camera move ends.
            isAnimating = false;
            animalDockArea.ToggleArea(isOpen ? ObjectState.Active : ObjectState.InActive);
            animalDockButton.SwitchSvg(isOpen);

            if (isOpen)
            {
                // When open, starts the auto-close countdown; when closed, restarts the button's
                // idle-pulse timer.
                ResetGoDownInvoke();
            }
            else
            {
                animalDockButton.ResetScaleTween();
            }
        }

        private void ResetGoDownInvoke()
        {
            // Cancelling first keeps a single pending auto-close, so each call restarts the full
            // delay.
            InvokeHelper.CancelInvoke(dockGoDownInvoke);
            dockGoDownInvoke = InvokeHelper.Invoke(AnimalDockGoDown, maxScrollOffset);
        }

        private void AnimalDockGoDown()
        {
            // The timer may fire after a manual close; in that case it does nothing.
            if (isOpen)
            {
                ToggleAnimalDock();
            }
        }

        #region Category

        private void InitializeAnimalCategory()
        {
            // Skipped outside play mode, so currentCategory is not set there.
            if (!Application.isPlaying)
            {
                return;
            }

            currentCategory = AnimalCategory.All;
            InitializeCategoryButton();
        }

        private void InitializeCategoryButton()
        {
            if (animalCategoryButton != null)
            {
                animalCategoryButton.Initialize(OnAnimalCategoryButtonTouch);
                animalCategoryButton.ChangeCategory(currentCategory, false);
                // The category button starts off-screen and slides in only when the dock opens.
                animalCategoryButton.MoveOut(false);
            }
        }

        private void OnAnimalCategoryButtonTouch(AnimalCategory category)
        {
            // Touching the category that is already selected does nothing, which avoids a needless
            // rearrangement.
            if (currentCategory != category)
            {
                ChangeCategoryTo(category);
            }
        }

        private void ChangeCategoryTo(AnimalCategory category, bool withTween = true)
        {
            // Without a category button, no category switch, sound or recentring happens.
            if (animalCategoryButton == null)
            {
                return;
            }

            soundPlayer.Play("AnimalDockButton");
            // A category change counts as activity and restarts the auto-close countdown.
            ResetGoDownInvoke();
            currentCategory = category;
            animalCategoryButton.ChangeCategory(category, withTween);
            ChangeAreaCategory(category, withTween);
            // Recentres the row after the filter changes which animals it holds.
            ResetDockScroolPosition(withTween);
        }

        /// <summary>
        /// With a category-aware area, sets isAnimating so the dock button can't toggle
        /// mid-transition; the area's callback clears it. A plain AnimalDockArea leaves it as it is.
        /// </summary>
        private void ChangeAreaCategory(AnimalCategory category, bool withTween = true)
        {
            var animalAreaWithCategory = animalDockArea as AnimalDockAreaWithCategory;
            if (animalAreaWithCategory != null)
            {
                isAnimating = true;
                animalAreaWithCategory.ChangeCategory(category);
                // Animals stay inactive during the rearrangement; the completion callback
                // reactivates them and unlocks toggling.
                ToggleAnimalActive(false);
                animalAreaWithCategory.MoveAnimals(()=>{
                    isAnimating = false;
                    ToggleAnimalActive(true);
                }, withTween);
            }
        }

        private void ResetDockScroolPosition(bool withTween = true)
        {
            if (withTween)
            {
                // Stored in dockScrollBackTween so that a touch during the 0.2 recentre kills it.
                dockScrollBackTween = animalDockArea.transform.DOLocalMoveX(0f, 0.2f);
            }
            else
            {
                Vector3 areaPosition = animalDockArea.transform.localPosition;
                areaPosition.x = 0f;
                animalDockArea.transform.localPosition = areaPosition;
            }
        }

        private void ToggleAnimalActive(bool active)
        {
            Animal animal = null;
            // Every entry must be an Animal; hidden animals are left as they are.
            for (int i = 0; i < animalDockArea.AnimalList.Count; i++)
            {
                animal = animalDockArea.AnimalList[i] as Animal;
                if (!animal.IsHidden)
                {
                    animal.ToggleObject(active ? ObjectState.Active : ObjectState.InActive);
                }
            }
        }

        private void ToggleCategoryButton(bool show, bool withTween = true)
        {
            // Does nothing unless the game setting enables category buttons and a button is
            // assigned.
            if (EnableCategoryButton)
            {
                if (show)
                {
                    animalCategoryButton.MoveIn(withTween);
                }
                else
                {
                    animalCategoryButton.MoveOut(withTween);
                }
            }
        }

		#endregion
		
        public override HierarchyData GetHierarchyData()
		{
			return new HierarchyData(this, "0");
		}

		public override SaveData GetSaveData()
		{
            // Records each animal's row index first, then stores the row's local position;
            // OnSceneInitialized reads Position.x back on load.
            animalDockArea.SaveAnimalDockPosition();
			var dockData = new DockData(base.GetSaveData());
            dockData.Position = animalDockArea.transform.localPosition;
			return dockData;

		}
		
        private void ClearTween()
        {
            // Only the scroll tween is owned here; the area manages the animal tweens.
            TryToKillTween(dockScrollBackTween);
        }

        private void TryToKillTween(Tweener tweener)
        {
            if (tweener != null)
            {
                tweener.Kill();
            }
        }
    }
}
