/*
 * Fetches localized text for a given English string through a promise.
 */
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay
{
	public interface ITranslator
	{
		IPromise<string> GetLocalizedText (string englishText);
	}
}
