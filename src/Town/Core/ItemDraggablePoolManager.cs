/*
 * Pools ItemDraggable instances by item id, creating new ones through ItemFactory when no free
 * instance of the requested id exists. GetItem moves an item from the free list itemPool into
 * itemsInScene, and ReturnItem resets it, hides it under the persistent pool transform and moves
 * it back. The singleton is created lazily together with that parent transform. Initialize builds
 * both lists and hands the free list to ItemSoundManager. DestroyInstance destroys the parent
 * object and clears the singleton, so the next access builds a fresh pool.
 */
using UnityEngine;

using System.Collections.Generic;
namespace DRATEREX.Town.Core
{
	public class ItemDraggablePoolManager:IInitializeable
	{		
		static ItemDraggablePoolManager instance;

		private bool initialized = false;

		private Transform itemPoolTransform;

		private List<ItemDraggable> itemPool;

		private List<ItemDraggable> itemsInScene;

		public static ItemDraggablePoolManager Instance
		{
			get
			{
				if (instance == null)
				{
					CreateInstance();
				}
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
			{
				return;
			}
			instance = new ItemDraggablePoolManager();
			if (instance.itemPoolTransform == null)
			{
				instance.itemPoolTransform = new GameObject("ItemDraggablePool").transform;
				if (Application.isPlaying)
				{
					Object.DontDestroyOnLoad (instance.itemPoolTransform);
				}
			}		
		}

		public void DestroyInstance()
		{
			if (this.itemPoolTransform.gameObject != null)
			{
				Object.DestroyImmediate(this.itemPoolTransform.gameObject);
				instance = null;
			}
		}

		public void Initialize()
		{
			// The guard keeps repeated calls from replacing lists that already hold pooled or
			// in-scene items.
			if (!this.initialized)
			{
				itemPool = new List<ItemDraggable>();
				itemsInScene = new List<ItemDraggable>();
				ItemSoundManager.Instance.InitializeSoundList(this.itemPool);
				initialized = true;
			}
		}

		/// <summary>
		/// The new item is passed straight to ReturnItem, which appends it to itemPool; GetItem
		/// relies on this to find it at index Count - 1. If instantiation fails, item is null and
		/// ReturnItem ignores it.
		/// </summary>
		private ItemDraggable AddItemToPool(int id)
		{
			ItemDraggable item = ItemFactory.InstantiateItem<ItemDraggable>(id);
			this.ReturnItem(item);
			return item;
		}

		public ItemDraggable GetItem(int id)
		{
			ItemDraggable item = null;
			int count = itemPool.Count;
			int index = -1;
			// Linear search that takes the first free item whose ItemId matches.
			for(int i = 0; i < count; i++)
			{
				ItemDraggable _item = itemPool[i];
				if(_item.ItemId == id)
				{
					index = i;
					item = _item;
					break;
				}
			}
			
			if(item == null)
			{
				item = AddItemToPool(id);
				index = item != null ? itemPool.Count - 1 : -1;
			}
			
			// A negative index means no free item matched and the factory could not create one, so
			// null is returned.
			if(index < 0)
			{
				return null;
			}
			
			itemPool.RemoveAt(index);
			
			// The Contains check keeps an item from being listed twice in itemsInScene.
			if(!itemsInScene.Contains(item))
			{
				itemsInScene.Add(item);
			}
			
			return item;
		}
		
		public void ReturnItem(ItemDraggable item)
		{			
			// Null items and items already in the free list are ignored, so returning the same
			// item twice does not add it twice.
			if(item != null 
			   && !itemPool.Contains(item))
			{
				ResetItem(item);
				itemPool.Add(item);
				if(itemsInScene.Contains(item))
				{
					itemsInScene.Remove(item);
				}
			}
		}
		
		public void ResetItem(ItemDraggable item)
		{
			// Items held by the item's saveable areas are released first, so the pooled item
			// carries no attached children.
			item.GetSaveableAreas().ForEach (delegate (ActionAreaAttach area) 
			{
				area.ReleaseAllItems();
			});
			item.transform.parent = itemPoolTransform;
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale = Vector3.one;
			item.transform.localRotation = Quaternion.identity;
			item.Reset();
			item.gameObject.SetActive(false);
		}

		public void RefreshItemSoundList()
		{
			ItemSoundManager.Instance.InitializeSoundList(this.itemsInScene);
		}
	}
}
