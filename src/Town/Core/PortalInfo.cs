/*
 * Holds a serializable pair of a scene id and a zoom target transform. SharedStreet uses SceneID
 * to pick the game and ZoomInPosition to aim the camera zoom.
 */
#region Using Declarations
using System;
using UnityEngine;
#endregion

namespace DRATEREX.Town.Core
{
    [Serializable]
    public class PortalInfo
    {
        #region Variables
        [SerializeField]
        private int sceneId;

        [SerializeField]
        private Transform zoomInPoint;
        #endregion

        #region Properties
        public int SceneID
        {
            get
            {
                return sceneId;
            }

            set
            {
                sceneId = value;
            }
        }

        /// <summary>
        /// Reads the transform's world position on every access, so zoomInPoint must be assigned
        /// before this is read.
        /// </summary>
        public Vector3 ZoomInPosition
        {
            get
            {
                return zoomInPoint.position;
            }
        }
        #endregion
    }
}
