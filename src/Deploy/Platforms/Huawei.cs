namespace DRATEREX.Deploy.Platforms
{
    /// <summary>
    /// The build targets Huawei AppGallery.
    /// </summary>
    public class Huawei : IPlatform
    {
    }
}
