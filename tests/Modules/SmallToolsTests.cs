// J13 small tools: Screenshot renders the main camera into a PNG written to the data folder, and
// QualityHelper picks the quality level from the device's shader level and processor value.
using System.IO;
using UnityEngine;
using Xunit;

namespace TownTests.Modules
{
    [Collection("Engine")]
    public class SmallToolsTests
    {
        [Fact]
        public void ScreenshotWritesAScreenSizedPngToTheDataFolder()
        {
            using (new World())
            {
                Camera camera = null;
                Engine.Build(() =>
                {
                    GameObject go = new GameObject("Main Camera");
                    go.tag = "MainCamera";
                    camera = go.AddComponent<Camera>();
                });
                Engine.Frame();

                string path = Screenshot.CaptureAndSaveToDisk("shot");

                Assert.Equal(Application.persistentDataPath + "/shot.png", path);
                Assert.True(File.Exists(path));
                Texture2D texture = Screenshot.ByteArrayToTexture(File.ReadAllBytes(path));
                Assert.Equal(Screen.width, texture.width);
                Assert.Equal(Screen.height, texture.height);
                // The camera and the active target are given back to the screen.
                Assert.Null(camera.targetTexture);
                Assert.Null(RenderTexture.active);

                // The same name again overwrites the file.
                Assert.Equal(path, Screenshot.CaptureAndSaveToDisk("shot"));
                Assert.Single(Directory.GetFiles(Application.persistentDataPath, "*.png"));
            }
        }

        [Fact]
        public void QualityHelperPicksFromShaderLevelAndProcessorValue()
        {
            int shaderLevel = SystemInfo.graphicsShaderLevel;
            int frequency = SystemInfo.processorFrequency;
            int level = QualitySettings.GetQualityLevel();
            int cores = SystemInfo.processorCount;
            try
            {
                // Shader model below 3.0: AndroidLow (2), whatever the processor.
                SystemInfo.graphicsShaderLevel = 25;
                SystemInfo.processorFrequency = 10000;
                QualityHelper.SelectQuality();
                Assert.Equal(2, QualitySettings.GetQualityLevel());
                Assert.Equal(DeviceQualities.Low, QualityHelper.DeviceQuality);

                // Otherwise cores times MHz: below 2500 AndroidLowest (1), below 6500 AndroidLow (2), else AndroidHigh (3).
                SystemInfo.graphicsShaderLevel = 30;
                SystemInfo.processorFrequency = 2499 / cores;
                QualityHelper.SelectQuality();
                Assert.Equal(1, QualitySettings.GetQualityLevel());
                Assert.Equal(DeviceQualities.Lowest, QualityHelper.DeviceQuality);

                SystemInfo.processorFrequency = 6499 / cores;
                Assert.True(cores * SystemInfo.processorFrequency >= 2500);
                QualityHelper.SelectQuality();
                Assert.Equal(2, QualitySettings.GetQualityLevel());
                Assert.Equal(DeviceQualities.Low, QualityHelper.DeviceQuality);

                SystemInfo.processorFrequency = (6500 + cores - 1) / cores;
                QualityHelper.SelectQuality();
                Assert.Equal(3, QualitySettings.GetQualityLevel());
                Assert.Equal(DeviceQualities.High, QualityHelper.DeviceQuality);
            }
            finally
            {
                SystemInfo.graphicsShaderLevel = shaderLevel;
                SystemInfo.processorFrequency = frequency;
                QualityHelper.SelectQuality();
                QualitySettings.SetQualityLevel(level, true);
            }
        }
    }
}
