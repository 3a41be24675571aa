/*
 * Reuses a growing list of UI items. Items are handed out in list order and tracked in the pulled
 * list, and RecycleAll returns them all at once. When every item is already out, a new one is
 * instantiated, initialized and appended.
 */
using System.Collections.Generic;
using System.Linq;

namespace DRATEREX.IAP.Overlay.UI
{
    public class UIItemPool
    {
        readonly List<IUIItem> _uiItems;

        readonly List<IUIItem> _uiItemsPulled;
        readonly IUIItemInstantiator _itemInstantiator;

        public UIItemPool(IEnumerable<IUIItem> uiItems, IUIItemInstantiator itemInstantiator)
        {
            _uiItems = uiItems.ToList();
            _uiItemsPulled = new List<IUIItem>(_uiItems.Count);
            _itemInstantiator = itemInstantiator;
            
            // The starting items are recycled so the pool begins with nothing in use.
            RecycleAll();
        }

        public IUIItem PullOut()
        {
            // For example, with 3 items all pulled, the fourth call creates a new one.
            if (_uiItemsPulled.Count == _uiItems.Count)
            {
                var newItem = _itemInstantiator.Instantiate();
                newItem.Initialize();
                _uiItems.Add(newItem);
            }

            // Pulled items are always the first entries of _uiItems, so the next free item is at
            // index _uiItemsPulled.Count.
            var item = _uiItems[_uiItemsPulled.Count];
            _uiItemsPulled.Add(item);
            return item;
        }

        public IEnumerable<IUIItem> InUse()
        {
            return _uiItemsPulled;
        }

        public IEnumerable<IUIItem> All()
        {
            return _uiItems;
        }

        public void RecycleAll()
        {
            foreach (var uiItem in _uiItems)
            {
                uiItem.Recycle();
            }

            _uiItemsPulled.Clear();
        }
    }
}
