/*
 * Provides static lookup of IAPItem assets, grouped per game, from one dictionary asset loaded on
 * demand from Resources. Each public static method forwards to a private instance search over the
 * serialized iapItemGroups array. Items can be found by enum type or store ID, a game's items or
 * item types can be listed, or every item can be gathered. Each method returns whether something
 * was found and hands the result back through an out parameter.
 */
using EasyEditor;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    [CreateAssetMenu(fileName = "IAPItemDictionary", menuName = "Town/IAP/IAPItemDictionary")]
    public class IAPItemDictionary : ScriptableObject
    {
        /// <summary>
        /// Resource path passed to ResourceManager on the first access to Instance.
        /// </summary>
        private const string location = "IAP/IAPItemDictionary";

        /// <summary>
        /// Each group pairs a Games value with its items. The searches below read its GameType and
        /// items fields.
        /// </summary>
        [Inspector(group = "IAPItemGroups", order = 1)]
        [SerializeField]
        private IAPItemGroup[] iapItemGroups;

        private static IAPItemDictionary instance;
        /// <summary>
        /// Loads the asset the first time it is used and caches it in the static field. If loading
        /// returns null, the next access tries again.
        /// </summary>
        private static IAPItemDictionary Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = ResourceManager.GetObject<IAPItemDictionary>(location);
                }

                return instance;
            }
        }

        public static bool TryGetIAPItem(IAPItemType type, out IAPItem item)
        {
            return Instance.DoGetIAPItemByType(type, out item);
        }

        public static bool TryGetIAPItem(string id, out IAPItem item)
        {
            return Instance.DoGetIAPItemByID(id, out item);
        }

        public static bool TryGetIAPItems(Games gameType, out IAPItem[] items)
        {
            return Instance.DoGetIAPItemsByGame(gameType, out items);
        }

        public static bool TryGetIAPItems(out IAPItem[] items)
        {
            return Instance.DoGetAllItems(out items);
        }

        public static bool TryGetIAPItemTypes(Games gameType, out IAPItemType[] itemTypes)
        {
            return Instance.DoGetIAPItemTypeByGame(gameType, out itemTypes);
        }

        /// <summary>
        /// The break leaves only the inner loop, so the search goes on through later groups. Within
        /// a group the first match is kept, but a match in a later group replaces one found in an
        /// earlier group.
        /// </summary>
        private bool DoGetIAPItemByType(IAPItemType type, out IAPItem item)
        {
            item = null;
            for (int i = 0; i < iapItemGroups.Length; i++)
            {
                for (int j = 0; j < iapItemGroups[i].items.Length; j++)
                {
                    IAPItem iapItem = iapItemGroups[i].items[j];
                    if (iapItem.Type == type)
                    {
                        item = iapItem;
                        break;
                    }
                }
            }

            return item != null;
        }

        /// <summary>
        /// Returns the items array of the first group whose GameType matches. The caller gets the
        /// group's own array, not a new one, so changes to it change the dictionary.
        /// </summary>
        private bool DoGetIAPItemsByGame(Games gameType, out IAPItem[] items)
        {
            items = null;
            for (int i = 0; i < iapItemGroups.Length; i++)
            {
                if (iapItemGroups[i].GameType == gameType)
                {
                    items = iapItemGroups[i].items;
                    break;
                }
            }

            return items != null;
        }

        /// <summary>
        /// Builds on DoGetIAPItemsByGame. When no group matches, or the group is empty, itemTypes
        /// is an empty array rather than null, and the method returns false.
        /// </summary>
        private bool DoGetIAPItemTypeByGame(Games gameType, out IAPItemType[] itemTypes)
        {
            IAPItem[] iapItems;
            System.Collections.Generic.List<IAPItemType> itemTypesList = new System.Collections.Generic.List<IAPItemType>();
            if (DoGetIAPItemsByGame(gameType, out iapItems))
            {
                for (int i = 0; i < iapItems.Length; i++)
                {
                    itemTypesList.Add(iapItems[i].Type);
                }
            }

            itemTypes = itemTypesList.ToArray();

            return itemTypes.Length > 0;
        }

        /// <summary>
        /// The ID is compared with ==, so the match is exact and case-sensitive. As with the type
        /// search, a match in a later group replaces an earlier one.
        /// </summary>
        private bool DoGetIAPItemByID(string id, out IAPItem item)
        {
            item = null;
            for (int i = 0; i < iapItemGroups.Length; i++)
            {
                for (int j = 0; j < iapItemGroups[i].items.Length; j++)
                {
                    IAPItem iapItem = iapItemGroups[i].items[j];
                    if (iapItem.ID == id)
                    {
                        item = iapItem;
                        break;
                    }
                }
            }

            return item != null;
        }

        /// <summary>
        /// Joins the items of every group in group order and keeps any duplicates. It returns false
        /// only when every group is empty.
        /// </summary>
        private bool DoGetAllItems(out IAPItem[] items)
        {
            var itemList = new System.Collections.Generic.List<IAPItem>();
            for (int i = 0; i < iapItemGroups.Length; i++)
            {
                itemList.AddRange(iapItemGroups[i].items);
            }

            items = itemList.ToArray();

            return items.Length > 0;
        }
    }
}
