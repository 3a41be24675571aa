/*
 * Finds components of type T under a point or a set of points by casting 2D rays through a layer
 * mask, and returns them in two matching lists of targets and hits. Forward casts use a zero
 * direction, so they only hit colliders at the origin; down and up casts travel 100 units. With
 * sorting, hits run front to back by the sorting layer value and order in layer from each
 * collider's sorting proxy. Ties go to the lower hit point, then to the smaller distance from the
 * hit point to the collider's transform. Every public method returns whether it found any target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
public class SortedRaycaster
{
	/// <summary>
	/// Length of every cast; with the zero direction of the forward casts it has no effect.
	/// </summary>
	private const float raycastDistance = 100f;

	public static bool RaycastForwardSorted<T>(
        Vector2 origin,
        int mask,
        out List<T> targets,
        out List<RaycastHit2D> hits) where T : ZenvoRix.IDPRaycastReceiverSortingProxy
	{
		return RaycastAllTargets(origin, Vector2.zero, mask, true, out targets, out hits);
	}

    public static bool RaycastForwardSorted<T>(
        Vector2[] origins,
        int mask,
        out List<T> targets,
        out List<RaycastHit2D> hits) where T : ZenvoRix.IDPRaycastReceiverSortingProxy 
    {
        return RaycastAllTargets(origins, Vector2.zero, mask, true, out targets, out hits);
    }

	public static bool RaycastForwardUnsorted<T>(
        Vector2 origin,
        int mask,
        out List<T> targets)
	{
	    // This overload computes the hits but throws them away.
	    List<RaycastHit2D> hits;
		return RaycastAllTargets(origin, Vector2.zero, mask, false, out targets, out hits);
	}



	public static bool RaycastDownSorted<T>(
        Vector2 origin,
        int mask,
        out List<T> targets,
        out List<RaycastHit2D> hits) where T : ZenvoRix.IDPRaycastReceiverSortingProxy
	{
		return RaycastAllTargets(origin, Vector2.down, mask, true, out targets, out hits);
	}

	public static bool RaycastDownUnsorted<T>(
        Vector2 origin,
        int mask,
        out List<T> targets,
        out List<RaycastHit2D> hits)
	{
		return RaycastAllTargets(origin, Vector2.down, mask, false, out targets, out hits);
	}



	public static bool RaycastUpSorted<T>(
        Vector2 origin,
        int mask,
        out List<T> targets,
        out List<RaycastHit2D> hits) where T : ZenvoRix.IDPRaycastReceiverSortingProxy
	{
		return RaycastAllTargets(origin, Vector2.up, mask, true, out targets, out hits);
	}

	public static bool RaycastUpUnsorted<T>(
        Vector2 origin,
        int mask,
        out List<T> targets,
        out List<RaycastHit2D> hits)
	{
		return RaycastAllTargets(origin, Vector2.up, mask, false, out targets, out hits);
	}



	private static bool RaycastAllTargets<T>(
        Vector2 origin,
        Vector2 direction,
        int mask,
        bool sortedHits,
        out List<T> targets,
        out List<RaycastHit2D> hits)
	{
	    targets = new List<T>();
	    hits = new List<RaycastHit2D>();


		/// STEP 1: Physically find all targets on targeted mask layers
        var raycastHits = new List<RaycastHit2D>(Physics2D.RaycastAll(origin, direction, raycastDistance, mask));


		/// STEP 2: Depth sort hits based on sorting proxy (pre-tiebreaker)
		if (sortedHits)
		{
			// Sorting reads the proxy component on each collider rather than T, and a collider
			// without one logs an error and compares equal to the others.
			raycastHits.Sort(SortRaycastHit2D);
		}

		/// STEP 3: Evaluate targets
		for (int i = 0; i < raycastHits.Count; i++)
		{
			RaycastHit2D raycastHit = raycastHits[i];
			
			// Check for valid collider, as mask collisions can happen without a specific collider.
			if (raycastHit.collider != null)
			{
				// Hits whose collider has no T are dropped, so targets and hits stay aligned by
				// index.
				T target = raycastHit.collider.GetComponent<T>();
				// Check for protected target interface implementation.
				if (target != null)
				{
					targets.Add(target);
					hits.Add(raycastHit);
				}
			}
		}

		// Example: three hits of which only one carries a T give one target, one hit and true.
		return targets.Count > 0;
	}

    private static bool RaycastAllTargets<T>(
        Vector2[] origins,
        Vector2 direction,
        int mask,
        bool sortedHits,
        out List<T> targets,
        out List<RaycastHit2D> hits)
    {
        targets = new List<T>();
        hits = new List<RaycastHit2D>();

        /// STEP 1: Physically find all targets on targeted mask layers
        List<RaycastHit2D> raycastHits = new List<RaycastHit2D>();
        foreach (var origin in origins)
        {
            // Hits from all origins are merged before sorting, so a collider under two origins
            // appears twice.
            raycastHits.AddRange(Physics2D.RaycastAll(origin, direction, raycastDistance, mask));
        }


        /// STEP 2: Depth sort hits based on sorting proxy (pre-tiebreaker)
        if (sortedHits)
        {
            raycastHits.Sort(SortRaycastHit2D);
        }

        /// STEP 3: Evaluate targets
        for (int i = 0; i < raycastHits.Count; i++)
        {
            RaycastHit2D raycastHit = raycastHits[i];

            // Check for valid collider, as mask collisions can happen without a specific collider.
            if (raycastHit.collider != null)
            {
                T target = raycastHit.collider.GetComponent<T>();
                // Check for protected target interface implementation.
                if (target != null)
                {
                    targets.Add(target);
                    hits.Add(raycastHit);
                }
            }
        }

        return targets.Count > 0;
    }



	#region SORTING IMPLEMENTATIONS

	/// <summary>
	/// Comparison for List.Sort: -1 puts a first, so a higher sorting layer value comes earlier,
	/// and within a layer a higher order in layer comes earlier.
	/// </summary>
	private static int SortRaycastHit2D(RaycastHit2D a, RaycastHit2D b)
	{
        ZenvoRix.IDPRaycastReceiverSortingProxy sortingProxyA;
        ZenvoRix.IDPRaycastReceiverSortingProxy sortingProxyB;
        // If either hit lacks a proxy the pair compares equal; when a has none, b is not looked up
        // because of short-circuiting.
        if (!(GetSortingProxy(a, out sortingProxyA) && GetSortingProxy(b, out sortingProxyB)))
        {
            return 0;
        }

		// Example: layer values 2 and 1 put a first; equal layers with orders 5 and 3 also put a
		// first.
		if (sortingProxyA.GetSortingLayerValue() > sortingProxyB.GetSortingLayerValue())
		{
			return -1;
		}

		else if (sortingProxyA.GetSortingLayerValue() == sortingProxyB.GetSortingLayerValue())
		{
			if (sortingProxyA.GetOrderInLayer() > sortingProxyB.GetOrderInLayer())
			{
				return -1;
			}

			else if (sortingProxyA.GetOrderInLayer() == sortingProxyB.GetOrderInLayer())
			{
				return SortRaycastHit2DByLowestFirst(a, b);
			}

			else
			{
				return 1;
			}
		}

		else
		{
			return 1;
		}
	}

	private static int SortRaycastHit2DByLowestFirst(RaycastHit2D a, RaycastHit2D b)
	{
		// Lower the position, the forwarder the target
		if (a.point.y > b.point.y)
		{
			// A higher hit point sorts later: a hit at y 1 comes after a hit at y 0.
			return 1;
		}

		else if (a.point.y == b.point.y)
		{
			return SortRaycastHit2DByPosition(a, b);
		}

		else
		{
			return -1;
		}
	}

	private static int SortRaycastHit2DByPosition(RaycastHit2D a, RaycastHit2D b)
	{
		// Distance from the point the ray touched to the hit object's transform position; the
		// smaller distance sorts first.
		float distanceA = Vector2.Distance(a.point, a.transform.position);
		float distanceB = Vector2.Distance(b.point, b.transform.position);

		if (distanceA > distanceB)
		{
			return 1;
		}
		else if (distanceA == distanceB)
		{
			return 0;
		}
		else
		{
			return -1;
		}
	}

	#endregion SORTING IMPLEMENTATIONS


	private static bool GetSortingProxy(RaycastHit2D rayHit2D, out ZenvoRix.IDPRaycastReceiverSortingProxy proxy)
	{
		proxy = rayHit2D.collider.GetComponent<ZenvoRix.IDPRaycastReceiverSortingProxy>();

		bool success = proxy != null;
		if (!success)
		{
			Debug.LogError("Sorted Raycaster: " + rayHit2D.collider.gameObject.name + " doesn't implement IDPRaycastReceiverSortingProxy.");
		}

		return success;
	}
}
}
