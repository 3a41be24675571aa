using System.Collections.Generic;
using DPParentsLock.Analytics;
using DPParentsLock.UI;
using DRATEREX.Analytics;
using DRATEREX.Base;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DPParentsLock
{
    /// <summary>
    /// The parents' gate. A number is written out in words and the parent must key in its digits;
    /// a right answer calls back true and closes, a wrong one clears the entered digits and asks a
    /// new question, closing calls back false. The view is the Resources prefab "DPParentsLock":
    /// this component on its root, one <see cref="DPParentsLockUIEnteredDigit"/> slot per digit of
    /// the code (each with a Text child) and ten digit buttons.
    /// </summary>
    public class DPParentsLockManager : MonoBehaviour
    {
        #region Constants

        private const string PrefabResourcePath = "DPParentsLock";
        private static readonly string CLASS_NAME = typeof(DPParentsLockManager).Name;

        /// <summary>
        /// Seconds after a right answer during which a Show that does not reset the timer passes at
        /// once without asking again.
        /// </summary>
        private const float UnlockedDuration = 60f;

        /// <summary>
        /// Code length used when the prefab holds no digit slots.
        /// </summary>
        private const int DefaultCodeLength = 3;

        #endregion

        #region Serialized fields

        [SerializeField] private Text txt_Question;
        [SerializeField] private Button btn_Close;
        [SerializeField] private Button btn_Blocker;

        /// <summary>
        /// Index i is the button for digit i.
        /// </summary>
        [SerializeField] private Button[] btn_Digits = new Button[0];

        /// <summary>
        /// Words the question is written in, index i for digit i.
        /// </summary>
        [SerializeField] private string[] digitNames =
        {
            "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine"
        };

        #endregion

        #region Private vars

        private static DPParentsLockManager _instance;
        private static float _lastSuccessTime = float.NegativeInfinity;

        private UnityAction<bool> _callback;
        private UnityAction<bool, Dictionary<string, object>> _callbackWithData;
        private Dictionary<string, object> _data;
        private bool _cancelable;
        private bool _isShowing;

        private DPParentsLockUIEnteredDigit[] _slots = new DPParentsLockUIEnteredDigit[0];
        private readonly List<int> _code = new List<int>();
        private readonly List<int> _entered = new List<int>();

        #endregion

        #region Public API

        /// <summary>
        /// True while the lock is on screen.
        /// </summary>
        public static bool IsActiveAndVisible
        {
            get { return _instance != null && _instance._isShowing; }
        }

        /// <summary>
        /// Asks the parents' question and calls back with the outcome. When the build kills the
        /// parents lock, or a right answer was given within the last minute and the timer is not
        /// reset, the callback hears true at once.
        /// </summary>
        public static void Show(UnityAction<bool> callback, bool cancelable = true, bool resetTimer = true)
        {
            if (IsParentsLockKilled())
            {
                DPLogger.Log(CLASS_NAME, "Parents lock is killed by the build settings, passing.");
                if (callback != null) callback(true);
                return;
            }

            ForceShow(callback, cancelable, resetTimer);
        }

        /// <summary>
        /// As <see cref="Show(UnityAction{bool},bool,bool)"/>, handing the caller's data back with
        /// the outcome.
        /// </summary>
        public static void Show(UnityAction<bool, Dictionary<string, object>> callback, bool cancelable, bool resetTimer, Dictionary<string, object> data)
        {
            if (IsParentsLockKilled())
            {
                DPLogger.Log(CLASS_NAME, "Parents lock is killed by the build settings, passing.");
                if (callback != null) callback(true, data);
                return;
            }

            Open(null, callback, data, cancelable, resetTimer);
        }

        /// <summary>
        /// Shows the lock even when the build kills it.
        /// </summary>
        public static void ForceShow(UnityAction<bool> callback, bool cancelable = true, bool resetTimer = true)
        {
            Open(callback, null, null, cancelable, resetTimer);
        }

        /// <summary>
        /// Takes the lock off the screen. The waiting caller hears false only when notifyCallback
        /// is set.
        /// </summary>
        public static void ForceClose(bool notifyCallback = false)
        {
            if (_instance == null || !_instance._isShowing)
            {
                return;
            }

            _instance.Finish(false, notifyCallback);
        }

        #endregion

        #region View events

        /// <summary>
        /// Called by the digit buttons. When as many digits are entered as the code has, the answer
        /// is checked.
        /// </summary>
        public void EnterDigit(int digit)
        {
            if (!_isShowing || digit < 0 || digit > 9)
            {
                return;
            }

            _entered.Add(digit);
            RefreshSlots();

            if (_entered.Count < _code.Count)
            {
                return;
            }

            if (IsAnswerRight())
            {
                DPLogger.Log(CLASS_NAME, "Right answer.");
                LogEvent(DPParentsLockAnalyticsEvents.ParentsLockSuccess);
                _lastSuccessTime = Time.realtimeSinceStartup;
                Finish(true, true);
            }
            else
            {
                DPLogger.Log(CLASS_NAME, "Wrong answer, asking again.");
                LogEvent(DPParentsLockAnalyticsEvents.ParentsLockFail);
                NewQuestion();
            }
        }

        /// <summary>
        /// Called by the close button: the caller hears false.
        /// </summary>
        public void Close()
        {
            if (!_isShowing)
            {
                return;
            }

            LogEvent(DPParentsLockAnalyticsEvents.ParentsLockClose);
            Finish(false, true);
        }

        #endregion

        #region Unity

        private void Awake()
        {
            _slots = GetComponentsInChildren<DPParentsLockUIEnteredDigit>(true);
            System.Array.Sort(_slots, (a, b) => a.digitPlace.CompareTo(b.digitPlace));

            for (int i = 0; i < btn_Digits.Length; i++)
            {
                if (btn_Digits[i] == null) continue;
                int digit = i;
                btn_Digits[i].onClick.AddListener(() => EnterDigit(digit));
            }

            if (btn_Close != null)
            {
                btn_Close.onClick.AddListener(Close);
            }

            if (btn_Blocker != null)
            {
                btn_Blocker.onClick.AddListener(OnBackOrBlocker);
            }
        }

        private void Update()
        {
            if (_isShowing && Input.GetKeyDown(KeyCode.Escape))
            {
                OnBackOrBlocker();
            }
        }

        private void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }

        #endregion

        #region Private

        private static bool IsParentsLockKilled()
        {
            return DPBase.Instance.RuntimeCoreData.baseInformationData.killParentsLock;
        }

        private static void Open(UnityAction<bool> callback, UnityAction<bool, Dictionary<string, object>> callbackWithData,
            Dictionary<string, object> data, bool cancelable, bool resetTimer)
        {
            if (resetTimer)
            {
                _lastSuccessTime = float.NegativeInfinity;
            }
            else if (Time.realtimeSinceStartup - _lastSuccessTime < UnlockedDuration)
            {
                DPLogger.Log(CLASS_NAME, "Parents lock was passed a moment ago, passing.");
                if (callback != null) callback(true);
                if (callbackWithData != null) callbackWithData(true, data);
                return;
            }

            if (_instance == null && !CreateInstance())
            {
                // Without a view the parent cannot answer, so the caller is refused.
                if (callback != null) callback(false);
                if (callbackWithData != null) callbackWithData(false, data);
                return;
            }

            // A new request replaces a waiting one; the earlier caller is not called back.
            _instance._callback = callback;
            _instance._callbackWithData = callbackWithData;
            _instance._data = data;
            _instance._cancelable = cancelable;
            _instance.Present();
        }

        private static bool CreateInstance()
        {
            var prefab = Resources.Load<GameObject>(PrefabResourcePath);
            if (prefab == null)
            {
                DPLogger.LogError(CLASS_NAME, "Prefab '" + PrefabResourcePath + "' is missing from Resources.");
                return false;
            }

            var lockObject = Instantiate(prefab);
            DontDestroyOnLoad(lockObject);
            _instance = lockObject.GetComponent<DPParentsLockManager>();
            if (_instance == null)
            {
                DPLogger.LogError(CLASS_NAME, "Prefab '" + PrefabResourcePath + "' has no DPParentsLockManager.");
                Destroy(lockObject);
                return false;
            }

            return true;
        }

        private void Present()
        {
            _isShowing = true;
            gameObject.SetActive(true);
            NewQuestion();
            LogEvent(DPParentsLockAnalyticsEvents.ParentsLockShow);
        }

        private void OnBackOrBlocker()
        {
            // Back and taps beside the panel close only a cancelable lock; the close button always
            // works.
            if (_cancelable)
            {
                Close();
            }
        }

        private void NewQuestion()
        {
            _code.Clear();
            _entered.Clear();

            int length = _slots.Length > 0 ? _slots.Length : DefaultCodeLength;
            var words = new List<string>();
            for (int i = 0; i < length; i++)
            {
                int digit = Random.Range(0, 10);
                _code.Add(digit);
                words.Add(digit < digitNames.Length ? digitNames[digit] : digit.ToString());
            }

            if (txt_Question != null)
            {
                txt_Question.text = string.Join(", ", words.ToArray());
            }

            RefreshSlots();
        }

        private bool IsAnswerRight()
        {
            if (_entered.Count != _code.Count) return false;
            for (int i = 0; i < _code.Count; i++)
            {
                if (_entered[i] != _code[i]) return false;
            }
            return true;
        }

        private void RefreshSlots()
        {
            for (int i = 0; i < _slots.Length; i++)
            {
                var slotText = _slots[i].GetComponentInChildren<Text>(true);
                if (slotText != null)
                {
                    slotText.text = i < _entered.Count ? _entered[i].ToString() : string.Empty;
                }
            }
        }

        private void Finish(bool outcome, bool notifyCallback)
        {
            _isShowing = false;
            _entered.Clear();
            RefreshSlots();
            gameObject.SetActive(false);

            // Cleared before calling back, so the callback may open the lock again.
            var callback = _callback;
            var callbackWithData = _callbackWithData;
            var data = _data;
            _callback = null;
            _callbackWithData = null;
            _data = null;

            if (!notifyCallback) return;
            if (callback != null) callback(outcome);
            if (callbackWithData != null) callbackWithData(outcome, data);
        }

        private static void LogEvent(string eventName)
        {
            DPAnalytics.Instance.Flurry.LogEvent(eventName);
        }

        #endregion
    }
}
