/*
 * Has the same shape as IDPBaseInitializable but is a separate type, so implementing one does not
 * satisfy the other.
 */
namespace DRATEREX.CrossPromotion
{
	public interface IInitializable
	{
		void Initialize();
	}
}
