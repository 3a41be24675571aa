/*
 * Creates one icon-panel controller on first use and keeps it across scene loads. Initialize
 * builds the platform helper, subscribes to the backend's cross-promotion 3 JSON and hides the
 * panel. Each data event is parsed with JsonUtility. The helper is asked which bundle IDs are
 * missing from the device, and each icon's featureType then decides whether it goes into
 * _shownIcons. The show and hide methods share _panelState and _isAnimatingOut: the state follows
 * the panel's active flag, and the flag marks a running shrink so that any later show or hide call
 * can stop the shrink's callback from hiding the panel.
 */
using System.Collections.Generic;
using DRATEREX.Base.EventAggregator;
using DRATEREX.Base.Tween;
using DRATEREX.CrossPromotion3.Core.Data;
using DRATEREX.CrossPromotion3.Core.Panel;
using DRATEREX.CrossPromotion3.Core.PlatformHelper;
using UnityEngine;

namespace DRATEREX.CrossPromotion3
{
    /// <summary>
    /// The cross-promotion icon panel: keeps the icons of the backend's "crosspromotion3Data"
    /// section that suit this device and shows, hides and animates the panel. The view is the
    /// Resources prefab "CP3Controller" (this component on its root, the panel in <c>panel</c>);
    /// without it a bare object stands in so the state is still kept.
    /// </summary>
    public class CP3Controller : MonoBehaviour
    {
        #region Constants

        private const string PrefabResourcePath = "CP3Controller";
        private static readonly string CLASS_NAME = typeof(CP3Controller).Name;

        #endregion

        #region Serialized fields

        [SerializeField] private Transform panel;

        #endregion

        #region Private vars

        private static CP3Controller _instance;

        /// <summary>
        /// Built in Initialize; OnBackendDataReceived calls it, so it needs Initialize to have run
        /// first.
        /// </summary>
        private IPlatformHelper _platformHelper;
        /// <summary>
        /// Rebuilt on each readable data event and holds only the icons that pass the filter.
        /// </summary>
        private readonly List<CP3IconData> _shownIcons = new List<CP3IconData>();
        private CP3PanelIconState _panelState = CP3PanelIconState.Hidden;
        /// <summary>
        /// Set only by AnimateOut and cleared by every other show or hide call, and when the shrink
        /// completes.
        /// </summary>
        private bool _isAnimatingOut;

        #endregion

        #region Properties

        public static CP3Controller Instance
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

        /// <summary>
        /// Showing while the panel is on screen (or animating in).
        /// </summary>
        public static CP3PanelIconState PanelState
        {
            // Reads the field without creating the controller, so checking the panel never loads
            // the prefab.
            get { return _instance == null ? CP3PanelIconState.Hidden : _instance._panelState; }
        }

        private Transform Panel
        {
            get { return panel != null ? panel : transform; }
        }

        #endregion

        #region Public API

        public void Initialize()
        {
            _platformHelper = new CP3PlatformHelper();
            _platformHelper.Initialize();
            DPBaseEventAggregator.GetEvent<OnCP3ReceiveDataEvent>().Subscribe(OnBackendDataReceived);
            SetVisible(false);
        }

        public static void AnimateInInstantly()
        {
            var controller = Instance;
            // Clearing the flag makes a running shrink's callback return without hiding the panel.
            controller._isAnimatingOut = false;
            controller.Panel.localScale = Vector3.one;
            controller.SetVisible(true);
        }

        public static void AnimateOutInstantly()
        {
            var controller = Instance;
            controller._isAnimatingOut = false;
            controller.SetVisible(false);
        }

        public static void AnimateIn()
        {
            var controller = Instance;
            // Already shown and not leaving means there is nothing to do; a panel that is
            // shrinking is grown again from zero.
            if (controller._panelState == CP3PanelIconState.Showing && !controller._isAnimatingOut)
            {
                return;
            }

            controller._isAnimatingOut = false;
            controller.SetVisible(true);
            controller.Panel.localScale = Vector3.zero;
            // No callback is needed, because SetVisible already set Showing before the tween.
            controller.Panel.DPScale(Vector3.one, CP3PanelAnimationConfig.PanelScaleUpDuration, CP3PanelAnimationConfig.PanelScaleUpEaseType);
        }

        public static void AnimateOut()
        {
            var controller = Instance;
            // Hidden or already shrinking means the call is skipped; the panel stays Showing until
            // the tween ends.
            if (controller._panelState == CP3PanelIconState.Hidden || controller._isAnimatingOut)
            {
                return;
            }

            controller._isAnimatingOut = true;
            controller.Panel.DPScale(Vector3.zero, CP3PanelAnimationConfig.PanelScaleDownDuration, CP3PanelAnimationConfig.PanelScaleDownEaseType, () =>
            {
                // An AnimateIn during the way out keeps the panel.
                if (!controller._isAnimatingOut) return;
                controller._isAnimatingOut = false;
                // Deactivation waits for the tween, so PanelState reports Showing during the
                // shrink.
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
            _instance = controllerObject.GetComponent<CP3Controller>();
            if (_instance == null)
            {
                // Added when the prefab lacks the component; panel is then empty and the root
                // itself is scaled.
                _instance = controllerObject.AddComponent<CP3Controller>();
            }
            _instance.Initialize();
        }

        private void OnDestroy()
        {
            // Unsubscribing keeps the aggregator from calling a destroyed component.
            DPBaseEventAggregator.GetEvent<OnCP3ReceiveDataEvent>().Unsubscribe(OnBackendDataReceived);
            if (_instance == this)
            {
                _instance = null;
            }
        }

        private void SetVisible(bool visible)
        {
            // The only writer of _panelState, which keeps it equal to the panel's active state.
            _panelState = visible ? CP3PanelIconState.Showing : CP3PanelIconState.Hidden;
            Panel.gameObject.SetActive(visible);
        }

        private void OnBackendDataReceived(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                // Empty text is ignored without a log, and the earlier _shownIcons is kept.
                return;
            }

            CP3Data data = JsonUtility.FromJson<CP3Data>(json);
            // The list is not cleared on this path, so unreadable data keeps the icons from the
            // last good event.
            if (data == null || data.icons == null)
            {
                DPLogger.LogError(CLASS_NAME, "Cross-promotion 3 data could not be read.");
                return;
            }

            var ids = new string[data.icons.Count];
            for (int i = 0; i < ids.Length; i++)
            {
                // A null entry gives a null id, which the shown CP3PlatformHelper skips along with
                // empty ids.
                ids[i] = data.icons[i] == null ? null : data.icons[i].bundleID;
            }

            List<string> notInstalled;
            // The helper always hands back a list, empty when nothing is missing, so the Contains
            // call below has something to check.
            _platformHelper.QueryBundleIDsNotOnDevice(ids, out notInstalled);

            _shownIcons.Clear();
            foreach (var icon in data.icons)
            {
                if (icon == null) continue;
                // Ids never reported missing count as installed, which includes this game's own
                // identifier and any null or empty bundleID.
                bool installed = !notInstalled.Contains(icon.bundleID);
                // Update is for players who have the app; AlwaysShow for all; the rest promote
                // apps the player does not have yet.
                bool show = icon.featureType == CP3IconFeatureType.AlwaysShow
                            || (icon.featureType == CP3IconFeatureType.Update ? installed : !installed);
                // For example, an Update icon whose bundleID is this game's identifier is shown,
                // while one for another app is not; an icon with any other featureType, null
                // included, is shown only when its app is missing.
                if (show)
                {
                    _shownIcons.Add(icon);
                }
            }

            // The count is after filtering, so it can be lower than the number of icons received.
            DPLogger.Log(CLASS_NAME, "Cross-promotion 3 data received: " + _shownIcons.Count + " icons to show.");
        }

        #endregion
    }
}
