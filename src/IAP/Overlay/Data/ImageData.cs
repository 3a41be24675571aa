/*
 * Immutable pair of loaded image content, typed as object, and its URL.
 */
namespace DRATEREX.IAP.Overlay.Data
{
	public class ImageData
	{
		public readonly object ImageContent;
		public readonly string ImageURL;

		public ImageData(object imageContent, string imageURL)
		{
			ImageContent = imageContent;
			ImageURL = imageURL;
		}
	}
}
