using System.Collections;
using DRATEREX.Base;

namespace DRATEREX.IAP.Promises
{
    /// <summary>
    /// The promise-wrapper for a DPBaseTask() in order to have have Promise-Based coroutines.
    /// The coroutine should be set in the "Coroutine" attribute.
    /// </summary>
    public class UnityPromise : Promise
    {
        #region Attributes

        public IEnumerator Coroutine;                               // The DPBaseTask wrapped into a Promise.
        /// <summary>
        /// The coroutine sets this to a non-empty string to reject; null or empty resolves.
        /// </summary>
        public string Error;                                    // The exception's message (null if no error occured).
        private DPBaseTask _task;

        #endregion
        
        #region Constructors

        /// <summary>
        /// No task is created here; set Coroutine, then call Start.
        /// </summary>
        public UnityPromise()
        {
        }
        
        /// <summary>
        /// With autostart false, the task is built but not run until Start is called.
        /// </summary>
        public UnityPromise(IEnumerator coroutine, bool autostart = true)
        {
            Coroutine = coroutine;
            _task = UnityPromiseRunner.Execute(this, autostart);
        }
        
        #endregion

        #region Public methods

        /// <summary>
        /// Start the Task. (Tipically if the autostart is off).
        /// </summary>
        public void Start()
        {
            // The task is created on first Start when the parameterless constructor was used. It
            // is built with autostart off so that only the Start call below runs it.
            if (_task == null)
            {
                _task = UnityPromiseRunner.Execute(this, false);
            }

            _task.Start();
        }

        #endregion
    }

    /// <summary>
    /// The promise-wrapper for a Task in order to have have Promise-Based coroutines.
    /// The coroutine should be set in the "Coroutine" attribute.
    /// </summary>
    public class UnityPromise<T> : Promise<T>
    {
        #region Attributes

        public IEnumerator Coroutine;                               // The Task wrapped into a Promise.
        public string Error;                                            // The exception's message (null if no error occured).
        /// <summary>
        /// The coroutine must set this; it is passed to Resolve afterwards.
        /// </summary>
        public T Result;                                                        // The result of the Task.
        private DPBaseTask _task;

        #endregion

        #region Constructors

        public UnityPromise()
        {
        }

        /// <summary>
        /// Same as the non-generic form; the task may be started immediately or deferred to Start.
        /// </summary>
        public UnityPromise(IEnumerator coroutine, bool autostart = true)
        {
            Coroutine = coroutine;
            _task = UnityPromiseRunner.Execute(this, autostart);
        }
        
        #endregion

        #region Public methods

        /// <summary>
        /// Start the Task. (Tipically if the autostart is off).
        /// </summary>
        public void Start()
        {
            if (_task == null)
            {
                _task = UnityPromiseRunner.Execute(this, false);
            }

            _task.Start();
        }

        #endregion
    }
}
