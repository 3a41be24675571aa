/*
 * Sprite loading by image URL: a cache check, a disk load that yields image data, a web load and
 * unloading.
 */
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay.Data
{
	public interface ISpriteLoader
	{
		bool IsCached (string imageURL);

		IPromise<ImageData> LoadSpriteFromDisk (string imageURL);

		IPromise LoadSpriteFromWeb (string imageURL);

		void Unload (object imageContent);
	}
}
