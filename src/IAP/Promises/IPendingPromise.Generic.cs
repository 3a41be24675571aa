/*
 * Pending promise that is resolved with a value or rejected through IRejectable.
 */
namespace DRATEREX.IAP.Promises
{
	public interface IPendingPromise<PromisedT> : IRejectable
	{
		void Resolve (PromisedT value);
	}
}
