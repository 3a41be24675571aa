/*
 * Facial expressions; Normal is 0 and so is the default value.
 */
namespace DRATEREX.Town.Core
{
    public enum AnimalFaceType
    {
        Normal,
        Sleeping,
        Happy,
    }
}
