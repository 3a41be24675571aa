namespace DRATEREX.Deploy.Platforms
{
    /// <summary>
    /// The build targets the Amazon Appstore.
    /// </summary>
    public class Amazon : IPlatform
    {
    }
}
