/*
 * Pending promise without a value, resolved with no argument or rejected through IRejectable.
 */
namespace DRATEREX.IAP.Promises
{
	public interface IPendingPromise : IRejectable
	{
		void Resolve ();
	}
}
