namespace DRATEREX.Deploy.Platforms
{
    /// <summary>
    /// The build targets the Oppo store.
    /// </summary>
    public class Oppo : IPlatform
    {
    }
}
