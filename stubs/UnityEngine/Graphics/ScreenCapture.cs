// Stand-in for the Unity engine: ScreenCapture. Nothing is drawn, so the screenshot is a blank PNG of the
// screen's size, written to the given file.
using System.IO;

namespace UnityEngine
{
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(filename));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllBytes(filename, PngWriter.Write(Screen.width, Screen.height, null));
        }
    }
}
