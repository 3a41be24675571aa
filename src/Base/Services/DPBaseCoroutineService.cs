using System.Collections;
using UnityEngine;

namespace DRATEREX.Base.Services
{
    /// <summary>
    /// Hidden host that runs coroutines for the base classes that are not MonoBehaviours
    /// (DPBaseTask, DPBaseWWWRequest). Created lazily on first access and kept across scene loads.
    /// </summary>
    public class DPBaseCoroutineService : MonoBehaviour
    {
        #region Members

        private static DPBaseCoroutineService instance;

        #endregion

        #region Properties

        /// <summary>
        /// A destroyed host compares equal to null, so a new one is made after a world reset.
        /// </summary>
        public static DPBaseCoroutineService Instance
        {
            get
            {
                if (instance == null)
                {
                    var serviceContainer = new GameObject(typeof(DPBaseCoroutineService).Name);
                    instance = serviceContainer.AddComponent<DPBaseCoroutineService>();
                    DontDestroyOnLoad(serviceContainer);
                }
                return instance;
            }
        }

        #endregion

        #region Public Methods

        public Coroutine Run(IEnumerator routine)
        {
            return StartCoroutine(routine);
        }

        public void Cancel(Coroutine routine)
        {
            if (routine != null)
            {
                StopCoroutine(routine);
            }
        }

        #endregion
    }
}
