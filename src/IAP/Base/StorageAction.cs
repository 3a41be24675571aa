/*
 * Wraps a StorageIO to load, check and save the item database.
 */
namespace DRATEREX.IAP.Base {
	public class StorageAction
	{
		private readonly StorageIO _storageIO;
		private bool _dataUpdated;
		
		public StorageAction(StorageIO storage) {
			// Runs before the storage field is set. _dataUpdated is always false at this point, so
			// every new instance calls DataUpdater.UpdateData.
			EnsureCachedDataUpdated();
			_storageIO = storage;
		}
		
		private void EnsureCachedDataUpdated() {
			if (_dataUpdated) {
				return;
			}
			
			DataUpdater.UpdateData();
			_dataUpdated = true;
		}
		
		public IAPItemDatabase LoadFromDisk() {
			return _storageIO.Load();
		}
		
		public bool HasCache() {
			return _storageIO.HasCache();
		}
		
		public void StoreToDisk(IAPItemDatabase itemDatase)
		{
			_storageIO.Save(itemDatase);
		}
	}
}
