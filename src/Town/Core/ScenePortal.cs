/*
 * Provides the base class for doors that load another scene and carry dragged animals along.
 * SwitchScene builds portal data. If the loader is already busy, it puts the animal back at the
 * door instead. Otherwise it notifies the scene manager about each animal, records the used door
 * in the static SwitchScenePortalID and loads the target scene. After the next scene initializes,
 * each portal with camera focus enabled compares its target id plus suffix with that mark. The
 * matching door, the one leading back, centers the camera and clears the mark.
 */
#region Using Declarations
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenvoRix;
#endregion

namespace DRATEREX.Town.Core
{
	public abstract class ScenePortal : SaveableObjectStatic
	{
		#region Variables
		[EasyEditor.ReadOnly, SerializeField]
		protected int targetSceneID = 0;

		/// <summary>
		/// Tells apart several doors in one scene. Only its value modulo 100 is added to a scene
		/// id.
		/// </summary>
		[SerializeField, Tooltip("Used when there are more than one doors in one scene")]
		protected int sceneIDSuffix = 0;

		[SerializeField]
		private Transform landPoint = null;

        [SerializeField]
        private bool cameraFocusWhenUsePortal = true;

        /// <summary>
        /// Static, so it survives the scene load. -1 means no door was used.
        /// </summary>
        public static int SwitchScenePortalID = -1;
		#endregion

		#region Properties
		public int TargetSceneID
		{
			get { return targetSceneID; }
			set { targetSceneID = value; }
		}
		#endregion

		#region Unity
		public override void Initialize()
		{
			base.Initialize();
            if (cameraFocusWhenUsePortal && Application.isPlaying)
            {
                // Subscribed only in play mode. The handler removes itself on its first call, so
                // it runs once per scene initialization.
                LocalSceneManager.Instance.OnSceneInitialized += CheckCameraInitPosition;
            }
        }
		#endregion

		#region Refresh ID
		public override void RefreshStaticID(bool forceOverwrite)
		{
			base.RefreshStaticID(forceOverwrite);
			TryAddDoorAreaID();
		}

		[EasyEditor.Inspector]
		public void TryAddDoorAreaID() { }

		/// <summary>
		/// Looks up the area id keyed by the current location id plus suffix and the target scene.
		/// The value starts as an empty string before the lookup.
		/// </summary>
		private string TryGetTargetSceneAreaID()
		{
			string targetAreaID = string.Empty;
			uidHelper.TryGetDoorAreaUID(GetSceneIDWithSuffix(LocationTypeHelper.GetCurrentLocationId()), TargetSceneID, out targetAreaID);
			return targetAreaID;
		}

		private int GetSceneIDWithSuffix(int sceneID)
		{
			// % binds tighter than +, so only the suffix is reduced. For example, sceneID 12 with
			// suffix 205 gives 12 + 5 = 17.
			return sceneID + sceneIDSuffix % 100;
		}
        #endregion

        #region Switch Scene
        protected ActionAreaDoorPortal.PortalData GetPortalData(ItemDraggable animal)
        {
            return new ActionAreaDoorPortal.PortalData()
            {
                targetSceneAreaID = TryGetTargetSceneAreaID(),
                targetAnimal = animal,
                targetSceneId = TargetSceneID
            };
        }

        protected bool SwitchScene(ItemDraggable animal, ActionAreaAttach area = null)
        {
            return SwitchScene(GetPortalData(animal), area);
        }

        /// <summary>
        /// Returns true only when a load was started. While TownLoader is loading, it returns false
        /// and puts the animal back instead.
        /// </summary>
        protected bool SwitchScene(ActionAreaDoorPortal.PortalData portalData = default, ActionAreaAttach area = null)
        {
            bool switchScene = false;

            if (TownLoader.IsLoading())
            {
                StartCoroutine(CheckAnimalLandState(portalData.targetAnimal, area));
            }
            else
            {
                List<ActionAreaDoorPortal.PortalData> datas = new List<ActionAreaDoorPortal.PortalData>();
                datas.Add(portalData);
                SwitchScene(datas);
                switchScene = true;
            }

            return switchScene;
        }

        protected void SwitchScene(List<ActionAreaDoorPortal.PortalData> portalDatas)
        {
            for (int i = 0; i < portalDatas.Count; i++)
            {
                if(portalDatas[i].targetAnimal != null)
                {
                    LocalSceneManager.Instance.NotifyAnimalTriggeredPortal(portalDatas[i]);
                }
            }
            // The mark is set before the load starts, so it is already in place when the next
            // scene's portals check it.
            MarkUsePortal();
            TownLoader.LoadSceneWithId(TargetSceneID);
        }

        private IEnumerator CheckAnimalLandState(ItemDraggable animal, ActionAreaAttach area)
        {
            // Waits one frame before handling the animal. It stops if the animal or the area is
            // missing.
            yield return null;

            if (animal == null || area == null)
            {
                yield break;
            }

            area.InterruptAction(animal);

            Vector2? targetPosition = null;
            if (landPoint != null)
            {
                targetPosition = (Vector2)landPoint.position;
            }

            // Reattaches the animal to a door portal area, at landPoint when it is set, and then
            // shrinks it.
            animal.TryToAttach(new List<System.Type> { typeof(ActionAreaDoorPortal) }, targetPosition, true);
            ItemTweener.ScaleDownItemDraggable(animal);
        }

        private void MarkUsePortal()
        {
            SwitchScenePortalID = GetSceneIDWithSuffix(LocationTypeHelper.GetCurrentLocationId());
        }

        private void ClearUsePortalMark()
        {
            SwitchScenePortalID = -1;
        }

        private void CheckCameraInitPosition()
        {
            LocalSceneManager.Instance.OnSceneInitialized -= CheckCameraInitPosition;
            // Compares this door's target plus suffix with the recorded source door, so the door
            // that leads back to the previous location gets the focus.
            if (GetSceneIDWithSuffix(targetSceneID) == SwitchScenePortalID)
            {
                FocusCameraOnMe();
                ClearUsePortalMark();
            }
        }
        #endregion

        private void FocusCameraOnMe()
        {
            LocalSceneManager.Instance.CameraController.SetCameraPosition(transform.position);
        }
    }
}
