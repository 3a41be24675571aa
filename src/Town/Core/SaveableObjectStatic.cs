using UnityEngine;
using EasyEditor;

namespace DRATEREX.Town.Core
{
	/// <summary>
	/// A scene-placed object whose id comes from the scene uid helper and the current location.
	/// </summary>
	public class SaveableObjectStatic : SaveableObject
	{
		[Inspector(group = "General")]
		public void NewStaticID()
		{
			// A forced new id leaves old save entries under the previous id, so these should be
			// removed to avoid duplicates.
			RefreshStaticID(true);
		}

		#region unity methods

		[Inspector(group = "Save data")]
		[Message(text="Select to save and load custom static object data.")]
		[SerializeField]
		private bool saveCustomData;

		[SerializeField]
		[ReadOnly]
		protected SceneUidHelper uidHelper;

		[SerializeField]
		[ReadOnly]
		private string staticDataID = string.Empty;

		public override void Initialize()
		{
			// The base Initialize runs first and may touch SaveData, creating it with the id that
			// is current at that moment.
			base.Initialize();
			RefreshStaticID(false);
		}

		public bool MarkedForSaving()
		{
			return saveCustomData;
		}

		#endregion


		public virtual void RefreshStaticID(bool forceOverwrite = false)
		{
			//This if check is to make sure we use already set uid whenever possible
			//Forceing an overwrite would mean that save data needs to be deleted aswell to avoid dups.
			//Also any static item data intended for a location might not be present in any legacy savegame sheets
			if (forceOverwrite || string.IsNullOrEmpty(SaveData.UniqueId)) {
				// The id depends on the current location, so the same helper gives different ids
				// in different locations.
				staticDataID = uidHelper.GetUid(LocationTypeHelper.GetCurrentLocationId());
				SaveData.UniqueId = staticDataID;
			}
        }

		protected override SaveData NewSaveData()
		{
			var data = new SaveData();
			// This can be empty before RefreshStaticID has run. RefreshStaticID then fills it in.
			data.UniqueId = staticDataID;
			return data;
		}

		public override void ApplySaveData(SaveData data)
		{
			base.ApplySaveData(data);
		}

    }
}
