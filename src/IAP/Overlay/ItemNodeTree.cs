/*
 * Builds ItemNode graphs from backend items, linking each bundle to the included items it finds by
 * ID, and skips IDs that match no item. Process walks down from each root bundle to spread
 * purchases. It then records the ID of every unbought item whose unbought contents cost less than
 * it does. UnavailableItems fills only during Process.
 */
using System.Collections.Generic;
using System.Linq;
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay
{
    public class ItemNodeTree
    {
	    private readonly BackendItemData[] _backendItemDatas;
        private List<ItemNode> _nodes;
        public readonly List<string> UnavailableItems;

        public ItemNodeTree(BackendItemData[] backendItemDatas)
        {
	        _backendItemDatas = backendItemDatas;
            UnavailableItems = new List<string>();
            CreateNodes();
            LinkNodes();
        }

        private void CreateNodes()
        {
            _nodes = new List<ItemNode>();

            foreach (var itemData in _backendItemDatas)
            {
                _nodes.Add( new ItemNode( itemData ) );
            }
        }

        /// <summary>
        /// Linking happens in the constructor, so Process can be called right after construction.
        /// </summary>
        private void LinkNodes()
        {
            foreach ( var itemNode in _nodes )
            {
                if ( itemNode.ItemData.BundleIncludedItems != null )
                {
                    foreach ( var includedItem in itemNode.ItemData.BundleIncludedItems )
                    {
                        var includedNode = _nodes.Find( x => x.ItemData.ID == includedItem );
                        
                        if ( includedNode != null )
                        {
                            itemNode.AddChild( includedNode );
                        }
                    }
                }
            }
        }

        public void Process()
        {
            // The set removes roots that are reached through several items or paths.
            HashSet<ItemNode> roots = new HashSet<ItemNode>();
            
            foreach (var itemNode in _nodes)
            {
                foreach (var root in itemNode.GetRoots())
                {
                    roots.Add(root);
                }
            }

            // Roots are sorted by their number of included items, fewest first, with a null list
            // counting as 0.
            roots = new HashSet<ItemNode>(roots.OrderBy( x => x.ItemData.BundleIncludedItems?.Length ?? 0 ));
            
            foreach (var itemNode in roots)
            {
                itemNode.ProcessChildren();
            }

            // A second pass over every node, run after all propagation, so the list reflects final
            // bought flags, not the state seen mid-walk.
            foreach (var itemNode in _nodes)
            {
                if (!itemNode.ItemData.IsBought && itemNode.IsUnpurchasedChildrenCheaper() )
                {
                    UnavailableItems.Add( itemNode.ItemData.ID );
                }
            }
        }
    }
}
