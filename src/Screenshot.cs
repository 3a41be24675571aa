/*
 * Renders a camera into an off-screen texture and encodes the pixels as PNG bytes. It can save
 * those bytes under the app's persistent data folder, or turn image bytes back into a Texture2D or
 * Sprite. The Capture overloads without a size fill in the screen size and RGB24 and pass to the
 * width-and-height overload. That overload uses Camera.main when the camera is null, then calls
 * CaptureScreen.
 */
using UnityEngine;
using System.IO;

/// Screenshot Capture, Store and Convert functions
public static class Screenshot
{
    /// Capture screenshot at screen size with the main camera, save it to disk and return the path to the image file.
    /// <returns>The captured file path.</returns>
    public static string CaptureAndSaveToDisk(string imageName)
    {
        //Path and Name
        string pathToScreen = Application.persistentDataPath + "/";

        //Get a Screenshot
        byte[] screenShot = Capture();
        
        return StoreToDisk(screenShot, pathToScreen, imageName);
    }

    /// Capture screenshot at screen size with the main camera and return it as byte[] object.
    /// <returns> Captured Screenshot as byte [] </returns>
    public static byte[] Capture()
    {
        var screenSizeWidth = Screen.width;
        var screenSizeHeight = Screen.height;
        Camera camera = null;
        var textureFormat = TextureFormat.RGB24;
        return Capture(screenSizeWidth, screenSizeHeight, camera, textureFormat);
    }

    public static byte[] Capture(Camera camera)
    {
        return Capture(Screen.width, Screen.height, camera, TextureFormat.RGB24);
    }

    public static byte[] Capture(int width, int height, Camera camera = null, TextureFormat format = TextureFormat.RGB24)
    {
        if (camera == null)
            camera = Camera.main;

        return CaptureScreen(width, height, camera, format);
    }

    public static Texture2D CaptureAndGetTexture()
    {
        byte[] imageData = Capture();
        return ByteArrayToTexture(imageData, TextureFormat.ARGB32);
    }

    private static byte[] CaptureScreen(int width, int height, Camera camera, TextureFormat textureFormat)
    {
        // The 24 requests a 24-bit depth buffer so that depth testing works while the camera
        // renders.
        var renderTargetTexture = new RenderTexture(width, height, 24);
        renderTargetTexture.antiAliasing = 8;
        renderTargetTexture.filterMode = FilterMode.Trilinear;
        renderTargetTexture.format = RenderTextureFormat.ARGB32;

        renderTargetTexture.autoGenerateMips = false;
        renderTargetTexture.useMipMap = false;

        // With this target set, Render draws into the texture instead of the screen. The target is
        // set back to null afterwards so later frames draw to the screen again.
        camera.targetTexture = renderTargetTexture;
        Texture2D screenTexture = new Texture2D(width, height, textureFormat, false);
        camera.Render();
        // ReadPixels copies from the active render target, so this texture must be made active
        // first. The source rect starts at the bottom-left corner and covers the full width and
        // height.
        RenderTexture.active = renderTargetTexture;
        var source = new Rect(0, 0, width, height);
        screenTexture.ReadPixels(source, 0, 0);
        camera.targetTexture = null;
        RenderTexture.active = null;
        // Both textures are destroyed once the PNG bytes exist, so the caller is left holding only
        // the returned array.
        Object.Destroy(renderTargetTexture);
        byte[] image = screenTexture.EncodeToPNG();
        Object.Destroy(screenTexture);
        return image;
    }

    private static string StoreToDisk(byte[] imageData, string savePath, string imageName)
    {
        // For imageName "shot" this yields persistentDataPath + "/shot.png". An existing file with
        // that name is overwritten.
        string finalPath = savePath + imageName + ".png";
        File.WriteAllBytes(finalPath, imageData);
        return finalPath;
    }

    public static Texture2D ByteArrayToTexture(byte[] imageData, TextureFormat textureFormat = TextureFormat.ARGB32, bool mipmap = false)
    {
        // The 1x1 size is only a placeholder, because LoadImage resizes the texture to match the
        // decoded image.
        Texture2D loadedTexture = new Texture2D(1, 1, textureFormat, mipmap);
        loadedTexture.LoadImage(imageData); // Load Image
        return loadedTexture; // Return Texture 2D
    }

    public static Sprite ConvertBytesToSprite(byte[] bytes)
    {
        Sprite sprite;
        Texture2D downloadedTexture = new Texture2D(1, 1);
        bool isLoaded = downloadedTexture.LoadImage(bytes);
        
        // The rect spans the whole loaded texture, and the pivot (0.5, 0.5) puts the sprite's
        // origin at its centre.
        sprite = Sprite.Create(downloadedTexture, new Rect(0, 0, downloadedTexture.width, downloadedTexture.height), new Vector2(0.5f, 0.5f));
        return sprite;
    }

}
