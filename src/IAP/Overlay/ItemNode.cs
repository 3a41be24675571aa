/*
 * A node in the bundle graph. A bundle links to the items it includes as children, and each child
 * records every parent, so one item can sit in several bundles. ProcessChildren works depth-first:
 * it marks the children of a bought bundle as bought, then flags the bundle unavailable when its
 * unbought contents cost less than its own price. GetChildrenPrice adds up only unbought,
 * available children. For a child that is bought or unavailable, it adds that child's own children
 * instead.
 */
using System.Collections.Generic;
using DRATEREX.IAP.Base.Editor;
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay
{
    public class ItemNode
    {
        public ItemNode(BackendItemData backendItemData)
        {
	        ItemData = backendItemData;
        }

        public BackendItemData ItemData { get; private set; }

        List<ItemNode> _children = new List<ItemNode>(10);
        readonly List<ItemNode> _parent = new List<ItemNode>(10);
        /// <summary>
        /// Set false only by ProcessChildren.
        /// </summary>
        bool isAvailable = true;

        public void AddChild(ItemNode node)
        {
            _children.Add( node );
            node._parent.Add( this );
        }

        void Buy()
        {
            ItemData.IsBought = true;
        }

        /// <summary>
        /// Walks parent links up to nodes that have no parent. A root reached by several paths
        /// appears once per path, which ItemNodeTree deduplicates with a HashSet.
        /// </summary>
        public List<ItemNode> GetRoots()
        {
            List<ItemNode> items = new List<ItemNode>();
            
            if (_parent.Count == 0)
            {
                return new List<ItemNode>(){this};
            }
            
            foreach (var itemNode in _parent)
            {
                items.AddRange(itemNode.GetRoots());
            }

            return items;
        }

        public void ProcessChildren()
        {
            foreach (var child in _children)
            {
                // Checked on each pass, so a bundle marked bought by its own parent passes the
                // purchase down to every level below it.
                if (ItemData.IsBought)
                {
                    IAP.Logger.Log( "<color=green>Buying " + child.ItemData.ID + " because " + ItemData.ID +" is bought.</color>" );
                    child.Buy();
                }
                
                child.ProcessChildren();
            }

            // Runs after all children are processed, so their bought and availability flags are
            // final when the price is compared.
            if (!ItemData.IsBought && IsUnpurchasedChildrenCheaper())
            {
                IAP.Logger.Log( "<color=red>" + ItemData.ID + " is unavailable because remaining items in bundle is cheaper.</color>" );
                isAvailable = false;
            }
        }

        public bool IsUnpurchasedChildrenCheaper()
        {
            if (_children.Count == 0)
            {
                return false;
            }

            // A bundle whose own price fails to parse is never judged cheaper by its contents.
            if (!PriceParser.ParsePrice(ItemData.Price, out var parentPrice))
            {
                return false;
            }

            var totalPrice = GetChildrenPrice();
            IAP.Logger.Log( ItemData.ID + " Price = " + ItemData.Price + ", items not bought value = " + totalPrice);
            // Example: a bundle costs 10 and has an unbought child at 4 and a bought child with no
            // children; the total is 4, and 4 < 10 returns true.
            return totalPrice < parentPrice;
        }

        private float GetChildrenPrice()
        {
            float itemPrice = 0;

            foreach (var itemNode in _children)
            {
                if (!itemNode.ItemData.IsBought && itemNode.isAvailable)
                {
                    // A child whose price fails to parse adds nothing.
                    if (PriceParser.ParsePrice(itemNode.ItemData.Price, out var child))
                    {
                        itemPrice += child;
                    }
                }
                else
                {
                    // Example: a bought child containing an unbought item priced 2 adds 2.
                    itemPrice += itemNode.GetChildrenPrice();
                }
            }

            return itemPrice;
        }
    }
}
