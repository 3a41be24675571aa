namespace DRATEREX.Deploy.Platforms
{
    /// <summary>
    /// The build targets Apple's App Store.
    /// </summary>
    public class IOS : IPlatform
    {
    }
}
