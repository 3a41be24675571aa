/*
 * Three gender values from 0 to 2, with Unknown last rather than at zero.
 */
namespace Prime31
{
    public enum FlurryGender
    {
        Male = 0,
        Female = 1,
        Unknown = 2
    }
}
