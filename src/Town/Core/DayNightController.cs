/*
 * Switches the town between day and night. It rotates worldCenter half a turn, cross-fades the
 * alpha of the day and night SVG and sprite renderers, turns the day-only and night-only objects
 * on or off, and forwards the change to the lighting controllers and the music player.
 * SetTimeState applies a state instantly, for example after a load, and subscribes to scene
 * initialization. OnTouch flips the state with a 2-second tween. Ambient sound and sun placement
 * wait until OnSceneInitialized has run. After that, LateUpdate moves this object horizontally
 * whenever the camera's x changes.
 */
using System.Collections.Generic;
using DG.Tweening;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class DayNightController : SaveableObjectStatic
    {
        const float DAY_NIGHT_TRANSITION_TIME = 2f;

        /// <summary>
        /// Together with maxPercent this bounds the viewport x used for this object. A camera
        /// percent of 0.4 gives Lerp(0.2, 0.25, 0.4) = 0.22.
        /// </summary>
        [SerializeField] private float minPercent = 0.2f;
        [SerializeField] private float maxPercent = 0.25f;
        [SerializeField] private List<SVGRenderer> dayList;
        [SerializeField] private List<SVGRenderer> nightList;
        [SerializeField] private List<SpriteRenderer> daySprites;
        [SerializeField] private List<SpriteRenderer> nightSprites;
        [SerializeField] private TownLightingController[] lightingControllers;
        [SerializeField] private GameObject[] nightShowGameobject;
        [SerializeField] private GameObject[] dayShowGameobject;

        [SerializeField] private SVGRenderer dayRender;
        [SerializeField] private SVGRenderer nightRender;
        [SerializeField] private CameraController cameraController;
        [SerializeField] private Transform worldCenter;


        [SerializeField] private string daySound;
        [SerializeField] private string nightSound;

        /// <summary>
        /// While this tween is active, OnTouch ignores taps.
        /// </summary>
        private Tweener changeAlphaTween;
        private Tweener rotateTween;
        /// <summary>
        /// Scratch color reused by both alpha helpers, so no new color is made per renderer.
        /// </summary>
        private Color tempColor;

        /// <summary>
        /// LateUpdate repositions the object only when the camera x differs from this stored value.
        /// </summary>
        private float lastCameraPositionX = 0f;


        private bool isDay = true;
        /// <summary>
        /// Stays false until OnSceneInitialized runs. Until then PlayBGM and LateUpdate do nothing.
        /// </summary>
        private bool isSceneInit = false;

        public TimeState GetTimeState()
        {
            return isDay ? TimeState.Day : TimeState.Night;
        }

        public void SetTimeState(TimeState timeState)
        {
            isDay = (timeState == TimeState.Day) ? true : false;
            // Calling with withTween false skips Toggle's same-state early return, so the visuals
            // are forced to match even when isDay already holds that value.
            Toggle(isDay, false);
            
            base.Initialize();

            if (Application.isPlaying)
            {
                // Unsubscribing before subscribing means repeated SetTimeState calls leave a
                // single handler.
                LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
            }
        }

        public void OnTouch()
        {
            // Only the alpha tween is checked. A rotation still running cannot block a new toggle.
            if (changeAlphaTween == null || !changeAlphaTween.IsActive())
            {
                Toggle(!isDay);
            }
        }

        public void Toggle(bool _isDay, bool withTween = true)
        {
            // The early return applies only to tweened toggles. An instant toggle always reapplies
            // every visual.
            if (withTween && isDay == _isDay)
            {
                return;
            }

            // isDay is updated before the helpers run, so the tween completion callback and
            // PlayBGM read the new state.
            isDay = _isDay;

            ToggleRotate(_isDay, withTween);
            ToggleAlpha(_isDay, withTween);
            ToggleLightingControllers(_isDay, withTween);

            // The guard keeps the music player out of edit-mode calls.
            if (Application.isPlaying)
            {
                TownMusicPlayer.IMusicPlayerInsance.ToggleDayNight(_isDay);
            }
        }

        public void ToggleDayRenders(bool on)
        {
            for (int i = 0; i < dayList.Count; i++)
            {
                dayList[i].enabled = on;
            }

            for (int i = 0; i < daySprites.Count; i++)
            {
                daySprites[i].enabled = on;
            }

            ShowDayGameobject(on);
        }

        public void ToggleNightRenders(bool on)
        {
            for (int i = 0; i < nightList.Count; i++)
            {
                nightList[i].enabled = on;
            }

            for (int i = 0; i < nightSprites.Count; i++)
            {
                nightSprites[i].enabled = on;
            }

            ShowNightGameobject(on);
        }

        private void ToggleRotate(bool isDay, bool withTween)
        {
            KillRotateTween();

            if (withTween)
            {
                // The tween always adds -180 degrees to the current angle, whichever way the state
                // changes, so each tweened toggle keeps turning the same way. The instant path
                // instead sets an absolute 0 or 180.
                rotateTween = worldCenter.DOLocalRotate(new Vector3(0, 0, -180), DAY_NIGHT_TRANSITION_TIME, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
            }
            else
            {
                worldCenter.localEulerAngles = isDay ? new Vector3(0, 0, 0) : new Vector3(0, 0, 180);
            }
        }

        private void ToggleAlpha(bool isDay, bool withTween)
        {
            // Blend runs from startValue to endValue. Going to day, blend goes 1 to 0, so the day
            // alpha (1 - blend) rises from 0 to 1 while the night alpha falls from 1 to 0.
            float startValue = isDay ? 1 : 0;
            float endValue = 1 - startValue;

            KillChangeAlphaTween();
            if (withTween)
            {
                // Enables the incoming set so it can fade in. The outgoing set is disabled only in
                // OnDayNightTweenSwitchComplete, after the fade.
                if (isDay)
                {
                    ToggleDayRenders(true);
                }
                else
                {
                    ToggleNightRenders(true);
                }

                // The fade starts 0.2 s after the rotation and lighting and runs linearly for 2 s.
                changeAlphaTween = DOTween.To(UpdateAlpha, startValue, endValue, DAY_NIGHT_TRANSITION_TIME)
                .SetDelay(0.2f).SetEase(Ease.Linear).OnComplete(OnDayNightTweenSwitchComplete);
            }
            else
            {
                // The instant path sets the final alpha, hides the outgoing set at once and starts
                // the sound without waiting.
                UpdateAlpha(endValue);
                ToggleDayRenders(isDay);
                ToggleNightRenders(!isDay);
                PlayBGM();
            }
        }

        private void ToggleLightingControllers(bool isDay, bool withTween)
        {
            if (lightingControllers != null)
            {
                for (int i = 0; i < lightingControllers.Length; i++)
                {
                    // Lighting controllers get the same 2 s duration as the fade, or 0 for an
                    // instant switch.
                    lightingControllers[i].ToggleDayNight(isDay, withTween ?
                        DAY_NIGHT_TRANSITION_TIME : 0f);
                }
            }
        }

        void OnDestroy()
        {
            KillRotateTween();
            KillChangeAlphaTween();
        }

        private void KillRotateTween()
        {
            // Kill(false) stops the tween without completing it, so its OnComplete callback does
            // not fire.
            if (rotateTween != null && rotateTween.IsPlaying())
            {
                rotateTween.Kill(false);
            }
        }

        private void KillChangeAlphaTween()
        {
            if (changeAlphaTween != null && changeAlphaTween.IsPlaying())
            {
                changeAlphaTween.Kill(false);
            }
        }

        /// <summary>
        /// Blend is the night weight: night renderers get blend and day renderers get 1 - blend.
        /// </summary>
        private void UpdateAlpha(float blend)
        {
            for (int i = 0; i < dayList.Count; i++)
            {
                UpdateSvgAlpha(dayList[i], 1 - blend);
            }

            for (int i = 0; i < nightList.Count; i++)
            {
                UpdateSvgAlpha(nightList[i], blend);
            }

            for (int i = 0; i < daySprites.Count; i++)
            {
                UpdateSpriteAlpha(daySprites[i], 1 - blend);
            }

            for (int i = 0; i < nightSprites.Count; i++)
            {
                UpdateSpriteAlpha(nightSprites[i], blend);
            }
        }

        private void UpdateSvgAlpha(SVGRenderer svg, float blend)
        {
            if (svg != null)
            {
                tempColor = svg.color;
                tempColor.a = blend;
                svg.color = tempColor;
            }
        }

        private void UpdateSpriteAlpha(SpriteRenderer sprite, float blend)
        {
            if (sprite != null)
            {
                tempColor = sprite.color;
                tempColor.a = blend;
                sprite.color = tempColor;
            }
        }

        private void ShowNightGameobject(bool activeState)
        {
            if (nightShowGameobject != null)
            {
                for (int i = 0; i < nightShowGameobject.Length; i++)
                {
                    nightShowGameobject[i].SetActive(activeState);
                }
            }
        }

        private void ShowDayGameobject(bool activeState)
        {
            if (dayShowGameobject != null)
            {
                for (int i = 0; i < dayShowGameobject.Length; i++)
                {
                    dayShowGameobject[i].SetActive(activeState);
                }
            }
        }

        private void OnDayNightTweenSwitchComplete()
        {
            // Runs after the fade ends and disables the set that has just faded out.
            if (isDay)
            {
                ToggleNightRenders(false);
            }
            else
            {
                ToggleDayRenders(false);
            }

            PlayBGM();
        }

        private void PlayBGM()
        {
            if (isSceneInit)
            {
                // Stops the sound of the other state, passing -1 unchanged, and then plays the
                // sound for the current state.
                LocalSceneManager.Instance.SoundPlayer.Stop(isDay ? nightSound : daySound, -1);
                LocalSceneManager.Instance.SoundPlayer.Play(isDay ? daySound : nightSound);
            }
        }

        /// <summary>
        /// Called by LocalSceneManager when the scene is ready. It unlocks sound and sun placement
        /// and applies both once.
        /// </summary>
        private void OnSceneInitialized()
        {
            isSceneInit = true;
            PlayBGM();
            UpdateSunPosition();
        }

        void LateUpdate()
        {
            if (!isSceneInit)
                return;

            var pos = cameraController.transform.position;

            // Uses an exact float comparison, so any change in x, however small, triggers an
            // update.
            if (pos.x != lastCameraPositionX)
            {
                lastCameraPositionX = cameraController.transform.position.x;
                UpdateSunPosition();
            }
        }

        void UpdateSunPosition()
        {
            // Lerp clamps the camera percent to 0..1, so the result always stays between
            // minPercent and maxPercent.
            float percent = Mathf.Lerp(minPercent, maxPercent, cameraController.GetCameraCurrentPercent());

            // Maps the viewport x at the bottom edge to world space, keeps this object's own y and
            // flattens z to 0.
            Vector3 pos = cameraController.MainCamera.ViewportToWorldPoint(new Vector3(percent, 0, 0));
            pos.y = transform.position.y;
            pos.z = 0f;
            transform.position = pos;
            
        }
    }
}
