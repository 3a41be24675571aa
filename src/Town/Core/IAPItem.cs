/*
 * Describes one purchasable item as a ScriptableObject asset: its enum type, its store ID, a
 * preferences key and, for a bundle, the item types it contains. It also turns a text name into an
 * IAPItemType.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    [CreateAssetMenu(fileName = "IAPItem", menuName = "Town/IAP/IAPItem")]
    public class IAPItem : ScriptableObject
    {
        public IAPItemType Type;
        public string ID;
        public string PlayerPrefsKey;
        public bool IsBunlde;

        [EasyEditor.Visibility("IsBunlde", true)]
        public IAPItemType[] IncludedItems;

        [HideInInspector]
        public bool ShowLinkedBundles;
        [EasyEditor.Visibility("showLinkedBundles", true), EasyEditor.ReadOnly]
        public System.Collections.Generic.List<IAPItemType> LinkedBundles;

        /// <summary>
        /// Parsing ignores case. Any name that throws, such as null or an unknown name, is
        /// swallowed and leaves type at None. A parsed number is kept only if the enum defines it.
        /// A name that parses to None also returns false.
        /// </summary>
        public static bool TryGetIAPItemTypeByName(string name, out IAPItemType type)
        {
            type = IAPItemType.None;

            try
            {
                IAPItemType enumValue = (IAPItemType)System.Enum.Parse(typeof(IAPItemType), name, true);
                if (System.Enum.IsDefined(typeof(IAPItemType), enumValue))
                {
                    type = enumValue;
                }
            }
            catch
            {

            }

            return type != IAPItemType.None;
        }
    }
}
