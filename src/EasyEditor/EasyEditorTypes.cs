/*
 * Declares option enums and compile-time display settings for an editor layer; all of it is data
 * that callers read directly.
 */
namespace EasyEditor
{
    /// <summary>
    /// Members are distinct powers of two, so they can be OR-combined into a mask, e.g. iOS |
    /// Android is 3; with no [Flags] attribute, ToString on 3 prints the number.
    /// </summary>
    public enum Compatibility
    {
        iOS = 1,
        Android = 2,
        WindowsPhone = 4,
        PS4 = 8,
        Wii = 16,
        XBoxOne = 32,
        WindowsDesktop = 64,
        Linux = 128,
        MacOS = 256
    }

    public enum ImageAlignement
    {
        Left = 0,
        Center = 1,
        Right = 2
    }

    public enum IngredientUnit
    {
        Spoon = 0,
        Cup = 1,
        Bowl = 2,
        Piece = 3
    }

    public enum MessageType
    {
        Info = 0,
        Warning = 1,
        Error = 2
    }

    /// <summary>
    /// Has the same values as Compatibility, member for member, so a cast through int keeps the
    /// platform.
    /// </summary>
    public enum PlatformCompatibility
    {
        iOS = 1,
        Android = 2,
        WindowsPhone = 4,
        PS4 = 8,
        Wii = 16,
        XBoxOne = 32,
        WindowsDesktop = 64,
        Linux = 128,
        MacOS = 256
    }

    /// <summary>
    /// These are const, so their values are compiled into each caller, and changing one means
    /// rebuilding those callers.
    /// </summary>
    public static class Settings
    {
        public const int indentation = 1;
        public const bool foldable = false;
        public const RenderPosition commentRenderPosition = RenderPosition.Below;
        public const RenderPosition messageRenderPosition = RenderPosition.Below;
        public const bool inlineUnfolded = false;

        public enum RenderPosition
        {
            Above = 0,
            Below = 1
        }
    }
}
