/*
 * Slot attach area that declares a serializable record of a target scene, area and animal.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class ActionAreaDoorPortal : ActionAreaAttachSlot
	{
		[System.Serializable]
		public struct PortalData
		{
			public int targetSceneId;
			public string targetSceneAreaID;
			public ItemDraggable targetAnimal;
		}
	}
}
