/*
 * Creates one cross-promotion overlay controller on first use and keeps it across scene loads. It
 * listens for the backend's cross-promotion JSON and tracks whether the panel is shown. Instance
 * builds the object from a Resources prefab, or from a bare GameObject if there is none, and then
 * runs Initialize, which subscribes to the data event and hides the panel. Each data event is
 * parsed into the page fields and the category list, replacing the earlier values. The show and
 * hide methods share _status and _animation: _status follows the panel's active state, and
 * _animation marks a running scale tween so that its completion callback can tell whether a later
 * call took over.
 */
using System.Collections.Generic;
using DRATEREX.Base.EventAggregator;
using DRATEREX.Base.Tween;
using DRATEREX.CrossPromotion.Core;
using DRATEREX.CrossPromotion.Data;
using UnityEngine;

namespace DRATEREX.CrossPromotion
{
    /// <summary>
    /// The cross-promotion overlay: keeps the pages' data from the backend's "crosspromotionData"
    /// section and shows, hides and animates the panel. The view is the Resources prefab
    /// "CPController" (this component on its root, the panel to scale in <c>panel</c>); without
    /// it a bare object stands in so the state is still kept.
    /// </summary>
    public class CPController : MonoBehaviour, IInitializable
    {
        #region Constants

        private const string PrefabResourcePath = "CPController";
        private static readonly string CLASS_NAME = typeof(CPController).Name;

        private const float PanelScaleUpDuration = 0.3f;
        private const DPTweenEaseType PanelScaleUpEaseType = DPTweenEaseType.BackOut;
        private const float PanelScaleDownDuration = 0.3f;
        private const DPTweenEaseType PanelScaleDownEaseType = DPTweenEaseType.BackIn;

        #endregion

        #region Serialized fields

        /// <summary>
        /// The part that is scaled in and out; the controller's own transform when empty.
        /// </summary>
        [SerializeField] private Transform panel;

        #endregion

        #region Private vars

        /// <summary>
        /// Set by CreateInstance and cleared by OnDestroy, so a destroyed controller is rebuilt on
        /// the next Instance access.
        /// </summary>
        private static CPController _instance;

        private CPDataNewsPage _newsPage;
        private CPDataPromoPage _promoPage;
        private CPDataAboutUs _aboutUs;
        private CPDataRateApp _rateApp;
        private CPDataSplash _splash;
        /// <summary>
        /// Filled in place by the parser, which clears it first on every call.
        /// </summary>
        private readonly List<CPDataCategory> _categories = new List<CPDataCategory>();

        /// <summary>
        /// _status mirrors Panel.gameObject's active state, because only SetVisible writes it;
        /// _animation is IN or OUT only while the matching tween runs.
        /// </summary>
        private CrossPromotionStatus _status = CrossPromotionStatus.Hide;
        private AnimationType _animation = AnimationType.NONE;

        #endregion

        #region Properties

        /// <summary>
        /// The controller, created from its prefab on first use.
        /// </summary>
        public static CPController Instance
        {
            get
            {
                if (_instance == null)
                {
                    CreateInstance();
                }
                return _instance;
            }
        }

        public static CrossPromotionStatus Status
        {
            // Reads the field instead of Instance, so polling the status never loads the prefab;
            // it reports Hide when no controller exists.
            get { return _instance == null ? CrossPromotionStatus.Hide : _instance._status; }
        }

        private Transform Panel
        {
            // With the bare-GameObject fallback there is no panel, so SetVisible activates and
            // deactivates the controller's own object.
            get { return panel != null ? panel : transform; }
        }

        #endregion

        #region Public API

        /// <summary>
        /// Listens for the backend section. The panel starts hidden.
        /// </summary>
        public void Initialize()
        {
            DPBaseEventAggregator.GetEvent<OnCPReceiveDataEvent>().Subscribe(OnBackendDataReceived);
            SetVisible(false);
        }

        public static void ShowCrossPromotionInstant()
        {
            // Instance creates the controller if needed, so _instance is non-null on the next
            // line.
            Instance.StopAnimation();
            _instance.Panel.localScale = Vector3.one;
            _instance.SetVisible(true);
        }

        public static void HideCrossPromotionInstant()
        {
            // StopAnimation only clears the flag, so the callback of a tween that is still running
            // leaves the state alone afterwards.
            Instance.StopAnimation();
            _instance.SetVisible(false);
        }

        public static void AnimateCrossPromotionIn()
        {
            var controller = Instance;
            // Already shown with no exit under way means there is nothing to do; during an exit
            // the show restarts, and setting IN makes the OUT callback return early.
            if (controller._status == CrossPromotionStatus.Show && controller._animation != AnimationType.OUT)
            {
                return;
            }

            controller._animation = AnimationType.IN;
            controller.SetVisible(true);
            // Starting from zero scale makes every animated show grow from nothing, even when it
            // interrupts a shrink halfway through.
            controller.Panel.localScale = Vector3.zero;
            controller.Panel.DPScale(Vector3.one, PanelScaleUpDuration, PanelScaleUpEaseType, () =>
            {
                if (controller._animation == AnimationType.IN) controller._animation = AnimationType.NONE;
            });
        }

        public static void AnimateCrossPromotionOut()
        {
            var controller = Instance;
            // An IN tween in progress does not block this; the flag becomes OUT, and the IN
            // callback then leaves it unchanged.
            if (controller._status == CrossPromotionStatus.Hide || controller._animation == AnimationType.OUT)
            {
                return;
            }

            controller._animation = AnimationType.OUT;
            controller.Panel.DPScale(Vector3.zero, PanelScaleDownDuration, PanelScaleDownEaseType, () =>
            {
                // A show that came in the meantime wins over the end of this animation.
                if (controller._animation != AnimationType.OUT) return;
                controller._animation = AnimationType.NONE;
                // The panel is deactivated only when the shrink ends, so Status still reports Show
                // for the 0.3 s the shrink takes.
                controller.SetVisible(false);
            });
        }

        #endregion

        #region Private

        private static void CreateInstance()
        {
            var prefab = Resources.Load<GameObject>(PrefabResourcePath);
            GameObject controllerObject = prefab != null ? Instantiate(prefab) : new GameObject(CLASS_NAME);
            DontDestroyOnLoad(controllerObject);
            // A prefab without this component gets one added, which leaves panel empty so the root
            // is scaled instead.
            _instance = controllerObject.GetComponent<CPController>();
            if (_instance == null)
            {
                _instance = controllerObject.AddComponent<CPController>();
            }
            _instance.Initialize();
        }

        private void OnDestroy()
        {
            // Unsubscribing keeps the aggregator from calling a destroyed component.
            DPBaseEventAggregator.GetEvent<OnCPReceiveDataEvent>().Unsubscribe(OnBackendDataReceived);
            if (_instance == this)
            {
                _instance = null;
            }
        }

        private void StopAnimation()
        {
            _animation = AnimationType.NONE;
        }

        private void SetVisible(bool visible)
        {
            _status = visible ? CrossPromotionStatus.Show : CrossPromotionStatus.Hide;
            Panel.gameObject.SetActive(visible);
        }

        private void OnBackendDataReceived(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                DPLogger.LogWarning(CLASS_NAME, "Empty cross-promotion data.");
                return;
            }

            // TryParse nulls the page fields and clears the list before reading, so on failure no
            // earlier data is kept.
            if (!CPBackendDataParser.TryParse(json, out _newsPage, out _promoPage, out _aboutUs, out _rateApp, out _splash, _categories))
            {
                DPLogger.LogError(CLASS_NAME, "Cross-promotion data could not be read.");
                return;
            }

            DPLogger.Log(CLASS_NAME, "Cross-promotion data received: " + _categories.Count + " categories.");
        }

        #endregion
    }
}
