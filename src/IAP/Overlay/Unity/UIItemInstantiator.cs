/*
 * Creates store item views on demand by cloning a prefab under a fixed parent. The fields are
 * protected and Instantiate is virtual, so subclasses can change how items are built.
 */
using DRATEREX.IAP.Overlay.UI;
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class UIItemInstantiator : IUIItemInstantiator
    {
        protected UnityUIItem _prefab; 
        protected Transform _parent;
        
        public UIItemInstantiator(UnityUIItem prefab, Transform parent)
        {
            _prefab = prefab;
            _parent = parent;
        }
        
        public virtual IUIItem Instantiate()
        {
            var instance = GameObject.Instantiate(_prefab);
            // worldPositionStays is false, so the clone keeps the prefab's local layout values
            // under the new parent.
            instance.transform.SetParent(_parent, false);

            return instance;
        }
    }
}
