/*
 * Demo scene script that sends test events to the Sensors Data, Localytics and Flurry managers
 * through DPAnalytics.Instance. The buttons stay disabled until the base framework reports that
 * its utilities and modules have launched. After that, each button sends a fixed test event. A
 * timed event is guarded by a bool flag and a realtime start stamp, so a stop works only after a
 * start, and a second start is ignored until a stop.
 */
using DRATEREX.Base;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.Analytics.Example
{
    public class DPAnalyticsExample : MonoBehaviour
    {
        #region Can Be Serialized

        /// <summary>
        /// Buttons are assigned in the inspector; each is disabled in Start and enabled only after
        /// launch completes.
        /// </summary>
        [SerializeField] private Button logEventWithoutParametersButton;
        [SerializeField] private Button logEventWithParametersButton;
        [SerializeField] private Button startTimeEventButton;
        [SerializeField] private Button stopTimeEventButton;

        #endregion
        #region Private Constants

        private const string EventNameWithoutParameters = "TestEvent";
        private const string EventNameWithParameters = "TestEventWithParameters";
        private const string TimeEventName = "TestTimeEvent";

        #endregion
        #region Private Members

        /// <summary>
        /// Whether there is a timed event tracking process running.
        /// </summary>
        private bool isTimedEventRunning;
        /// <summary>
        /// The start time for a timed event tracking.
        /// </summary>
        private float timerStartTime;

        #endregion
        #region Lifecycle Methods

        /// <summary>
        /// Every button is disabled before its listener is wired, so no event can be logged before
        /// the analytics module is up. The launch callback is subscribed before
        /// LaunchUtilitiesAndModules is called, so it is already in place even if the launch
        /// finishes during that call.
        /// </summary>
        private void Start()
        {
            logEventWithoutParametersButton.interactable = false;
            logEventWithoutParametersButton.onClick.AddListener(LogEventWithoutParameters);
            logEventWithParametersButton.interactable = false;
            logEventWithParametersButton.onClick.AddListener(LogEventWithParameters);
            startTimeEventButton.interactable = false;
            startTimeEventButton.onClick.AddListener(StartTimeEventTracking);
            stopTimeEventButton.interactable = false;
            stopTimeEventButton.onClick.AddListener(StopTimeEventTracking);
            DPBase.Instance.OnUtilitiesAndModulesLaunched += OnUtilitiesAndModulesLaunched;
            DPBase.Instance.LaunchUtilitiesAndModules();
        }

        #endregion
        #region Callbacks

        /// <summary>
        /// Callback when all the DRATEREX Base module has been launched.
        /// </summary>
        private void OnUtilitiesAndModulesLaunched()
        {
            // Unsubscribes first so the buttons are enabled only once, even if the launch event is
            // raised again.
            DPBase.Instance.OnUtilitiesAndModulesLaunched -= OnUtilitiesAndModulesLaunched;
            logEventWithoutParametersButton.interactable = true;
            logEventWithParametersButton.interactable = true;
            startTimeEventButton.interactable = true;
            stopTimeEventButton.interactable = true;
        }

        #endregion
        #region Private Methods

        private static void LogEventWithoutParameters()
        {
            DPAnalytics.Instance.SensorsData.LogEvent(EventNameWithoutParameters);
            // Localytics and Flurry take a string dictionary here, so null means an event with no
            // parameters.
            DPAnalytics.Instance.Localytics.LogEvent(EventNameWithoutParameters, null);
            DPAnalytics.Instance.Flurry.LogEvent(EventNameWithoutParameters, null);
        }

        private static void LogEventWithParameters()
        {
            // Sensors Data gets its own object-valued properties; the string dictionary below is
            // shared by the Localytics and Flurry calls.
            LogSensorsDataEventWithParameters();

            //Logging events with no nesting structures are common for analytics SDKs.
            Dictionary<string, string> parameters;
            parameters = new Dictionary<string, string>
            {
                {"TestParameterName", "TestParameterValue"}
            };
            DPAnalytics.Instance.Localytics.LogEvent(EventNameWithParameters, parameters);
            DPAnalytics.Instance.Flurry.LogEvent(EventNameWithParameters, parameters);
        }

        /// <summary>
        /// Sensors Data is special on its handling of properties, both because its name and its support for data structures.
        /// </summary>
        private static void LogSensorsDataEventWithParameters()
        {
            Dictionary<string, object> propertiesWithDataStructures;
            // Values mix strings, ints, bools, a List<int> and a string array, which the
            // string-only dictionaries used for the other two SDKs could not hold.
            propertiesWithDataStructures = new Dictionary<string, object>
                {
                    {"StringTest", "Test"},
                    {"IntTest", 1},
                    {"BoolTest", true},
                    {"ListTest", new List<int>{1, 2, 3}},
                    {"ArrayTest", new string[]{"Sensors", "Data", "Array", "Test"}},
                };
            DPAnalytics.Instance.SensorsData.LogEvent(EventNameWithParameters, propertiesWithDataStructures);
        }

        /// <summary>
        /// Start tracking a timed event.
        /// </summary>
        private void StartTimeEventTracking()
        {
            // A second start is ignored so the stored start time is not reset while an event is
            // running.
            if (isTimedEventRunning)
            {
                return;
            }
            isTimedEventRunning = true;
            // Real time since startup is used, so the measured duration does not change with
            // Time.timeScale.
            timerStartTime = Time.realtimeSinceStartup;
            DPAnalytics.Instance.Flurry.StartTimedEvent(TimeEventName, null);
            DPAnalytics.Instance.SensorsData.StartTimedEvent(TimeEventName);
        }

        /// <summary>
        /// Stop tracking a timed event.
        /// </summary>
        private void StopTimeEventTracking()
        {
            // A stop without a matching start does nothing, so neither SDK receives an unpaired
            // stop.
            if (!isTimedEventRunning)
            {
                return;
            }
            isTimedEventRunning = false;
            // Elapsed seconds since the start stamp; for example, a start at 10.0 and a stop at
            // 85.4 give 75.4.
            float duration = Time.realtimeSinceStartup - timerStartTime;
            Dictionary<string, string> parameters;
            // The duration is formatted as hours, minutes and seconds; 75.4 seconds becomes
            // 00:01:15, because the format drops fractional seconds.
            parameters = new Dictionary<string, string>
            {
                {"TestTimeParameter", System.TimeSpan.FromSeconds(duration).ToString(@"hh\:mm\:ss")}
            };
            // Flurry was started with null parameters but is stopped with the duration parameter,
            // the same dictionary Sensors Data receives.
            DPAnalytics.Instance.Flurry.StopTimedEvent(TimeEventName, parameters);
            DPAnalytics.Instance.SensorsData.StopTimedEvent(TimeEventName, parameters);
        }

        #endregion
    }
}
