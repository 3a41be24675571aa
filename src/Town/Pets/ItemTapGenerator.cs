using System;
using UnityEngine;

namespace DRATEREX.Town.Core
{
	/// <summary>
	/// Hands out items on tap: each tap takes the first item kept in the hidden item pool, puts it
	/// at the generate point and lets it attach there or drop into the scene. Items put back into
	/// the pool are hidden again, so the pool can be refilled.
	/// </summary>
	public class ItemTapGenerator : SaveableObjectStatic
	{
		/// <summary>
		/// Raised with each item taken out of the pool.
		/// </summary>
		public event Action<ItemDraggable> OnItemGenerated;

		[SerializeField]
		protected ActionAreaAttach itemPool;

		[SerializeField]
		private DPTapChecker tapChecker;

		[SerializeField]
		private Transform generatePoint;

		[SerializeField]
		private string generateSound = "Item_Sound";

		public override void Initialize()
		{
			base.Initialize();

			if (Application.isPlaying)
			{
				DoInitialize();
			}
		}

		/// <summary>
		/// Runs once when playing; subclasses add their own listeners after calling the base.
		/// </summary>
		protected virtual void DoInitialize()
		{
			this.itemPool.OnItemAttached += ItemPool_OnItemAttached;
			this.tapChecker.OnTap += TapChecker_OnTap;
			// Items placed in the pool in the scene are hidden as well.
			for (int i = 0; i < this.itemPool.PossessedObjects.Count; i++)
			{
				this.itemPool.PossessedObjects[i].ToggleObject(ObjectState.InActiveAndHiding, true);
			}
		}

		protected virtual void OnDestroy()
		{
			if (this.itemPool != null)
			{
				this.itemPool.OnItemAttached -= ItemPool_OnItemAttached;
			}
			if (this.tapChecker != null)
			{
				this.tapChecker.OnTap -= TapChecker_OnTap;
			}
		}

		private void TapChecker_OnTap(TapInfo info)
		{
			GenerateItem();
		}

		/// <summary>
		/// Takes the first pooled item out; returns null and does nothing while the pool is empty.
		/// </summary>
		public ItemDraggable GenerateItem()
		{
			if (this.itemPool.PossessedObjects.Count <= 0)
			{
				return null;
			}

			ItemDraggable item = this.itemPool.PossessedObjects[0] as ItemDraggable;
			this.itemPool.InterruptAction(item);

			Transform point = this.generatePoint != null ? this.generatePoint : this.transform;
			item.transform.parent = null;
			item.transform.position = point.position;
			item.ToggleObject(ObjectState.Active, true);
			// Attaching at the generate point puts the item into whatever area lies there, or
			// releases it into the scene.
			item.TryToAttach();

			if (!string.IsNullOrEmpty(this.generateSound))
			{
				LocalSceneManager.Instance.SoundPlayer.Play(this.generateSound, point);
			}

			if (OnItemGenerated != null)
			{
				OnItemGenerated(item);
			}
			return item;
		}

		/// <summary>
		/// Items in the pool are kept out of sight until they are generated.
		/// </summary>
		private void ItemPool_OnItemAttached(ActionAreaAttach area, ItemDraggable item)
		{
			item.ToggleObject(ObjectState.InActiveAndHiding, true);
		}
	}
}
