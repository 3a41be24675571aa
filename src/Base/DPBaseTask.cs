using System;
using System.Collections;
using DRATEREX.Base.Services;
using UnityEngine;

namespace DRATEREX.Base
{
    /// <summary>
    /// A coroutine that classes without a MonoBehaviour can start and stop. It runs on the
    /// base coroutine host, so it survives scene loads.
    /// </summary>
    public class DPBaseTask
    {
        #region Members

        private readonly IEnumerator coroutine;
        private Coroutine runningRoutine;
        private bool stopped;

        #endregion

        #region Constructors

        public DPBaseTask(IEnumerator coroutine, bool autoStart = true)
        {
            this.coroutine = coroutine;
            if (autoStart)
            {
                Start();
            }
        }

        #endregion

        #region Properties

        public bool Running { get; private set; }

        /// <summary>
        /// Raised once when the task ends; the argument is true when Stop ended it.
        /// </summary>
        public event Action<bool> Finished;

        #endregion

        #region Public Methods

        /// <summary>
        /// Starting a task that runs or has ended does nothing.
        /// </summary>
        public void Start()
        {
            if (Running || stopped || coroutine == null)
            {
                return;
            }

            Running = true;
            runningRoutine = DPBaseCoroutineService.Instance.Run(CallWrapper());
        }

        public void Stop()
        {
            if (!Running)
            {
                return;
            }

            stopped = true;
            Running = false;
            DPBaseCoroutineService.Instance.Cancel(runningRoutine);
            runningRoutine = null;
            RaiseFinished(true);
        }

        #endregion

        #region Private Methods

        private IEnumerator CallWrapper()
        {
            while (Running)
            {
                if (coroutine.MoveNext())
                {
                    yield return coroutine.Current;
                }
                else
                {
                    Running = false;
                }
            }

            runningRoutine = null;
            if (!stopped)
            {
                RaiseFinished(false);
            }
        }

        private void RaiseFinished(bool manual)
        {
            if (Finished != null)
            {
                Finished(manual);
            }
        }

        #endregion
    }
}
