/*
 * Key-value string store; when GetString is called without a default argument, the default is an
 * empty string.
 */
namespace DRATEREX.IAP.Base
{
	public interface IEncryptedDataClient
	{
		void SetString (string key, string value);

		string GetString (string key, string defaultValue = "");

		bool HasKey (string key);

		void DeleteKey (string key);
	}
}
