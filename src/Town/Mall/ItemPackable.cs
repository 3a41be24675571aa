/*
 * Gives a draggable item a packed or unpacked state. It starts packed, the first tap on an
 * unwrapped item unpacks it with the wrap effect, and ItemPackableSaveData persists the state.
 * UpdateVisual swaps between the packed and unpacked renderers, plus an optional unpacked object,
 * and only does so while the item is not wrapped.
 */
using UnityEngine;
using SVGImporter;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
	public class ItemPackableSaveData : ItemSaveData
	{

		public bool Packed;

		public ItemPackableSaveData(ItemSaveData itemData) : base(itemData) {}

	}

	public class ItemPackable : ItemDraggable 
	{
		[SerializeField]
		private SVGRenderer packedRender;

		[SerializeField]
		private SVGRenderer unpackedRender;

		[SerializeField]
		private GameObject unpackedGameobject;

		[SerializeField]
		protected bool packed = true;

		public override void ApplySaveData(SaveData data)
		{
			base.ApplySaveData(data);

			// This expects the SaveData produced by GetSaveData below; for any other type the
			// as-cast yields null.
			packed = (data as ItemPackableSaveData).Packed;

			UpdateVisual();
		}
		
		public override SaveData GetSaveData()
		{
			var data = new ItemPackableSaveData(base.GetSaveData() as ItemSaveData);
			data.Packed = packed;

			return data;
		}

		protected override void OnItemTap()
		{
			if (!IsWrapped() && packed)
				Unpack();

			base.OnItemTap();
		}

		protected override void OnWrapEffectToggled(bool wrapped, bool fromSaveData)
		{
			base.OnWrapEffectToggled(wrapped, fromSaveData);

			UpdateVisual();
		}

		public override void ToggleObject (ObjectState state, bool withChildren)
		{
			base.ToggleObject(state, withChildren);

			// On deactivation the full visual is reapplied. In any other state an unpacked item
			// only disables the packed renderer.
			if (state == ObjectState.InActive)
				UpdateVisual();
			else if (!packed)
				this.packedRender.enabled = false;
		}

		private void Unpack()
		{
			packed = false;

			EffectManager.PlayWrapEffect();

			UpdateVisual();
		}

		protected virtual void UpdateVisual()
		{
			// While wrapped the renderers are left untouched, so unwrapping, which calls this
			// again through OnWrapEffectToggled, is what reveals the packed state.
			if (!IsWrapped())
			{
				packedRender.enabled = packed;
				unpackedRender.enabled = !packed;

				if(unpackedGameobject)
					unpackedGameobject.SetActive(!packed);
			}
		}
	}
}
