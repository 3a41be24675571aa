/*
 * Serializable display settings for one item at one access point.
 */
using System;

namespace DRATEREX.IAP.Overlay.Data
{
	[Serializable]
	public class AccessPointConfig
	{
		public string ID;
		public int Placement;
		public string ItemSize;
		public LabelData Title;
		public LabelData Description;
		public ButtonData BuyButtonData;
		public string ImagePath;
		public string VideoPath;
		public StickerData Sticker;

		public ItemSize GetItemSize()
		{
			// Written with its namespace because a bare ItemSize here names the string field, not
			// the enum; Small is the result when the text is null or is not an enum member.
			ItemSize isType = DRATEREX.IAP.Overlay.Data.ItemSize.Small;

			try
			{
				isType = (ItemSize)Enum.Parse(typeof(ItemSize), ItemSize);
			}
			catch (Exception e)
			{
			}

			return isType;
		}
	}
}
