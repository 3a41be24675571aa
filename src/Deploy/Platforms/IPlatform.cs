namespace DRATEREX.Deploy.Platforms
{
    /// <summary>
    /// The store platform a build targets; callers tell them apart by type.
    /// </summary>
    public interface IPlatform
    {
    }
}
