/*
 * Try-pattern lookup: the bool result reports success, and the value comes back through the out
 * parameter.
 */
namespace DRATEREX.Deploy.Runtime
{
	public interface IRuntimeSettingsLoader
	{
		bool GetValue (string key, out string value);
	}
}
