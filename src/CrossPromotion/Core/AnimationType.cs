/*
 * Marks whether a cross-promotion animation plays in, out or not at all.
 */
namespace DRATEREX.CrossPromotion.Core
{
	public enum AnimationType
	{
		NONE,
		IN,
		OUT
	}
}
