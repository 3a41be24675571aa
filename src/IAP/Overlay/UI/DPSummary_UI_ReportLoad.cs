/*
 * Three UI helper contracts: image loading for item lists, from disk and web or in the background;
 * a localizer with the same shape as ITranslator; and a parental lock that reports age
 * verification as a bool.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	#region IImageLoader

	public interface IImageLoaderFlow
	{
		void LoadFromDiskAndWebImagesFor (System.Collections.Generic.IEnumerable<IUIItem> items);

		void UnloadImages ();

		void LoadInBackgroundWebImagesFor (System.Collections.Generic.IEnumerable<IUIItem> items);
	}

	#endregion

	#region ILocalizator

	public interface ILocalizator
	{
		Promises.IPromise<string> GetLocalizedText (string englishText);
	}

	#endregion

	#region Parent Locker Callback
	public interface IParentLocker
	{
		void OpenUnlockable (System.Action<bool> onAgeVerificationResult);

		void ForceClose ();
	}
	#endregion
}
