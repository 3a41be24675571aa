// Stand-in for the EasyEditor inspector library: names of the inspector renderers that
// [Inspector(rendererType = ...)] picks. Nothing is drawn here.
namespace EasyEditor
{
    /// <summary>
    /// Renderer names for InspectorAttribute.rendererType.
    /// </summary>
    public static class RendererTypes
    {
        /// <summary>A method shown as a red button.</summary>
        public const string ButtonRendererRed = "ButtonRendererRed";
    }
}
