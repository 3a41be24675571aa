/*
 * Keeps a lazily created pool of ItemBlot objects. On first access it fills the pool with ten
 * blots taken from ItemDraggablePoolManager and parks them under a parent object that persists
 * across scene loads. CreateBlot hands out the first free blot and sends it from the appear
 * position toward a randomized point just above the target. ReturnBlot hides the blot, resets it
 * and parks it again for reuse.
 */
using UnityEngine;

using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
	public class ItemBlotPoolManager: IInitializeable
	{		
		static ItemBlotPoolManager instance;

		private Transform blotParent;

		private List<ItemBlot> blotList;

		private bool initialized = false;

        public static ItemBlotPoolManager Instance
        {
			get
            {
				if (instance == null)
                {
					CreateInstance();
                }
				// Initialize is retried on each access until it has set initialized, so the pool
				// is filled by the first caller.
				if (!instance.initialized)
				{
					instance.Initialize();
				}
				return instance;
            }
        }

		static void CreateInstance()
        {
            //someone beat us to it
            if (instance != null)
                return;

			instance = new ItemBlotPoolManager();
        }

		public void Initialize()
		{
			blotList = new List<ItemBlot>();
			blotParent = new GameObject("ItemBlotPool").transform;
			if (Application.isPlaying)
			{
				Object.DontDestroyOnLoad (blotParent);
			}
			// The pool size is fixed at ten and nothing here grows it, so once all ten are out
			// CreateBlot returns null until one comes back.
			for (int i = 0; i < 10; i++)
			{
				ItemBlot blot = ItemDraggablePoolManager.Instance.GetItem((int)SharedType.ItemBlot) as ItemBlot;
				blot.Initialize();
				blot.transform.SetParent(blotParent);
				blotList.Add(blot);
			}
			initialized = true;
		}

		public ItemBlot CreateBlot(Vector2 appearPosition, Vector2 TargetPosition, Color color)
		{
			// An empty pool yields null rather than a new blot, so callers must check the result.
			if (blotList.Count <= 0)
            {
				return null; 
            }
			ItemBlot blot = blotList[0];
			blotList.RemoveAt(0);
			blot.SetupBlot();
			blot.SetColor(color);
			float svgHeight = blot.SvgHeight;
			// Example: SvgHeight 2 and target (5,3) give (5,4); the random offset of up to ±1 per
			// axis then puts the end point somewhere in the square from (4,3) to (6,5).
			Vector2 blotPosition = TargetPosition + new Vector2(0.0f, svgHeight / 2);
			Vector2 offsetPosition = new Vector2(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
			Vector2 animatePosition = blotPosition + offsetPosition;
			blot.transform.position = appearPosition;
			blot.gameObject.SetActive(true);
			blot.TryToAttach(null, animatePosition, true);
			return blot;
		}

		public void ReturnBlot(ItemBlot item)
		{
			item.gameObject.SetActive(false);
			item.Reset();
			item.transform.SetParent(blotParent);
			blotList.Add(item);
		}
	}
}
