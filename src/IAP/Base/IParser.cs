/*
 * Data parser that reports its version and whether it can read the current file, with a step for
 * the previous version.
 */
namespace DRATEREX.IAP.Base
{
	public interface IParser
	{
		int GetVersion ();

		bool CanParseCurrentFile ();

		void UpdatePreviousVersion ();
	}
}
