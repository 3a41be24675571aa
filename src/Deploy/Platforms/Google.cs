namespace DRATEREX.Deploy.Platforms
{
    /// <summary>
    /// The build targets Google Play.
    /// </summary>
    public class Google : IPlatform
    {
    }
}
