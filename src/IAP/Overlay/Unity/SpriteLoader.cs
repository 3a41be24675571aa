/*
 * Downloads images into the shared disk cache under the IAP key and loads them back as sprites,
 * each through a coroutine-driven Unity promise. The cache key is only the URL's last path
 * segment, so "a/b/c.png" and "x/c.png" share one entry. A download stores bytes but yields no
 * sprite; a later disk load creates the sprite.
 */
namespace DRATEREX.IAP.Overlay.Unity
{
    using System.Collections;
    using System.Linq;
    using DRATEREX.Base.Caching;
    using DRATEREX.Base.WWWSupport;
    using Overlay.Data;
    using JetBrains.Annotations;
    using Promises;
    using UnityEngine;

    [UsedImplicitly]
    public class SpriteLoader : ISpriteLoader
    {
        public bool IsCached(string imageURL)
        {
            return DPBaseCacher.Instance.IsCached(IAP.KeyName, GetURLLastSegment(imageURL));
        }
        
        public IPromise<ImageData> LoadSpriteFromDisk(string imageURL)
        {
            var promise = new UnityPromise<ImageData>();
            promise.Coroutine = LoadSpriteFromDiskCoroutine(imageURL, promise);
            promise.Start();

            return promise;
        }

        /// <summary>
        /// Resolves with no value on success. A request error is stored as the promise's error, and
        /// nothing is cached.
        /// </summary>
        public IPromise LoadSpriteFromWeb(string imageURL)
        {
            var promise = new UnityPromise();
            promise.Coroutine = LoadSpriteFromWebCoroutine(imageURL, promise);
            promise.Start();

            return promise;
        }

        /// <summary>
        /// Destroys only the sprite's texture, which ConvertBytesToSprite created and which would
        /// otherwise stay in memory.
        /// </summary>
        public void Unload(object imageContent)
        {
            var downloadedSprite = (Sprite)imageContent;
            if (downloadedSprite != null && downloadedSprite.texture != null)
            {
                Object.Destroy(((Sprite)imageContent).texture);
            }
        }

        private static IEnumerator LoadSpriteFromWebCoroutine(string imageURL, UnityPromise promise)
        {
            var request = new DPBaseWWWRequest(imageURL);
            while (!request.IsCompleted())
            {
                yield return null;
            }

            if (!request.HasError())
            {
                IAP.Logger.Log("Image " + imageURL + " loaded from internet.");
                DPBaseCacher.Instance.WriteToCache(IAP.KeyName, GetURLLastSegment(imageURL), request.RequestWWW.bytes);
            }
            else
            {
                var errorMessage = "Loading of image " + imageURL + " failed. Error :\n" + request.RequestWWW.error;
                promise.Error = errorMessage;
            }

            // Disposed on both the success and the error path, after any bytes have been written
            // to the cache.
            request.RequestWWW.Dispose();
        }

        private IEnumerator LoadSpriteFromDiskCoroutine(string imageURL, UnityPromise<ImageData> promise)
        {
            var imageLoaded = false;
            var found = DPBaseCacher.Instance.ReadFromCache(IAP.KeyName, GetURLLastSegment(imageURL), delegate(byte[] bytes)
            {
                imageLoaded = true;
                promise.Result = new ImageData(ConvertBytesToSprite(bytes, imageURL), imageURL);
            });

            // When the cache has no entry, the coroutine ends at once without setting a result.
            // Otherwise it waits frame by frame until the read callback has set the result.
            while (found && !imageLoaded)
            {
                yield return null;
            }
        }

        private static Sprite ConvertBytesToSprite(byte[] bytes, string name)
        {
            // LoadImage replaces the 1x1 size with the decoded image's dimensions, and the sprite
            // then covers the whole texture with a centered pivot.
            var imageTexture = new Texture2D(1, 1, TextureFormat.RGBA32, false) { name = name, wrapMode = TextureWrapMode.Clamp, filterMode = FilterMode.Bilinear };
            imageTexture.LoadImage(bytes);
            var sprite = Sprite.Create(imageTexture,
                                       new Rect(0, 0, imageTexture.width, imageTexture.height),
                                       new Vector2(0.5f, 0.5f));
           return sprite;
        }

        private static string GetURLLastSegment(string url)
        {
            return url.Split('/').LastOrDefault();
        }
    }
}
