/*
 * Holds the ordered list of floor levels and answers index and neighbour queries for the camera.
 * The list order defines "next" and "previous". The closest-floor search keeps its running results
 * in fields that are reset at the start of each call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class CameraFloorLevelContainer : MonoBehaviour
	{
		[SerializeField]
		private List<CameraFloorLevel> floorLevels;
        private bool isWorldPositionInVerticalFloorBounds;
		private CameraFloorLevel closestFloorLevel;
        private float currentDistanceToFloor = float.MaxValue;
        private float smallestDistanceToFloor = float.MaxValue;

		public void Initialize()
		{
			for (int i = 0; i < floorLevels.Count; i++)
			{
				// All floors start with edge linkers off. The camera then re-enables only the
				// current floor's linkers.
				floorLevels[i].ToggleEdgeLinkers(false);
			}
		}

		public bool GetFloorLevelNeighbour(out CameraFloorLevel floorLevelNeighbour, CameraFloorLevel currentFloorLevel, bool isNext)
		{
			int levelIndex = floorLevels.IndexOf(currentFloorLevel);
			int neighbourLevelIndex = isNext ? levelIndex + 1 : levelIndex - 1;
			// Clamping makes the first and last floors their own outer neighbour, which the return
			// value reports as false. A floor missing from the list (index -1) yields floor 0 with
			// true.
			neighbourLevelIndex = Mathf.Clamp(neighbourLevelIndex, 0, floorLevels.Count - 1);
			floorLevelNeighbour = floorLevels[neighbourLevelIndex];
			return levelIndex!=neighbourLevelIndex;
		}

		public Vector2 WorldToClosestFloorportPoint(Vector2 worldPosition)
		{
            currentDistanceToFloor = float.MaxValue;
            smallestDistanceToFloor = float.MaxValue;
			closestFloorLevel = null;
			for (int i = 0; i < floorLevels.Count; i++)
			{
                // The first floor whose vertical band contains the point wins immediately.
                // Otherwise the floor with the smallest squared distance is kept.
                isWorldPositionInVerticalFloorBounds = floorLevels[i].IsWorldPositionInVerticalFloorBounds(worldPosition, out currentDistanceToFloor);
				if (isWorldPositionInVerticalFloorBounds)
				{
					closestFloorLevel = floorLevels[i];
					break;
				}
				else if (smallestDistanceToFloor > currentDistanceToFloor)
				{
					smallestDistanceToFloor = currentDistanceToFloor;
					closestFloorLevel = floorLevels[i];
				}
			}

            // This still holds the last floor's result. It is false only when no floor contained
            // the point.
            if (!isWorldPositionInVerticalFloorBounds)
            {
				Debug.LogWarning("Position " + worldPosition + " is out of bounds of any existing floor level. Calculating floorportPoint for the closest floor level " + closestFloorLevel.name + ".");
            }

			return closestFloorLevel.WorldToFloorportPoint(worldPosition);
		}

		public int GetFloorIndex(CameraFloorLevel floor)
		{
			// A floor not in the list reports index 0, the same as the first floor.
			int index = 0;

			for (int i = 0; i < floorLevels.Count; i++)
			{
				if (floorLevels[i] == floor)
				{
					index = i;
					break;
				}
			}

			return index;
		}

		public bool TryGetFloor(int index, out CameraFloorLevel floor)
		{
			floor = null;
			if (index >= 0 && index < floorLevels.Count)
			{
				floor = floorLevels[index];
			}
			return floor != null;
		}

		public int GetNearestLevelIndex(Vector2 position)
		{
			float smallestDistance = float.MaxValue;
			float currentDistance = 0;
			int nearestFloorIndex = 0;
			for (int i = 0; i < floorLevels.Count; i++)
			{
				// Compares only the y distance to each floor's pivot. On ties the earlier floor is
				// kept, and an empty list gives 0.
				currentDistance = Mathf.Abs(position.y - floorLevels[i].transform.position.y);
				if ( smallestDistance > currentDistance)
				{
					smallestDistance = currentDistance;
					nearestFloorIndex = i;
				}
			}
			return nearestFloorIndex;
		}
	}
}
