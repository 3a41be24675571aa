/*
 * Loads item sprites for UI image clients from disk or the web and keeps the disk-loaded images in
 * memory for reuse. Clients waiting for an image are held in _clients. A disk load completes every
 * waiting client with the same URL. A web load either goes on to a disk load for display or just
 * ends the client's loading state. Per-URL sets prevent duplicate loads while a load is in flight,
 * and failures retry after two seconds. UnloadEveryImages frees the cached sprites, ends the
 * waiting clients and marks in-flight disk loads so their results are discarded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI
{
    public class ItemImageLoader
    {
        private enum Source
        {
            Disk,
            Web
        }

        private const float TimeBeforeReload = 2f;

        private readonly ISpriteLoader _spriteLoader;

        /// <summary>
        /// Disk-loaded images reused by LoadFromDiskFor, so a URL is read from disk at most once
        /// until UnloadEveryImages.
        /// </summary>
        private readonly List<ImageData> _loadedImages = new List<ImageData>();

        private readonly HashSet<IUIImage> _clients = new HashSet<IUIImage>();

        private readonly HashSet<string> _loadingFromDiskImages = new HashSet<string>();
        /// <summary>
        /// URLs whose disk load was in flight during UnloadEveryImages; their result is not cached
        /// or assigned. A new disk request for the URL removes it from this set.
        /// </summary>
        private readonly HashSet<string> _loadingFromDiskCancelled = new HashSet<string>();
        private readonly HashSet<string> _loadingFromWebImages = new HashSet<string>();

        private IScheduler _scheduler;

        /// <summary>
        /// A single flag shared by all web loads, so the value from the latest LoadFromWebFor call
        /// decides whether every completing web load is then displayed.
        /// </summary>
        bool _displayImagesRequested;

        public ItemImageLoader(ISpriteLoader spriteLoader, IScheduler scheduler)
        {
            _spriteLoader = spriteLoader;
            _scheduler = scheduler;
        }

        public bool IsCached(string imageURL)
        {
            return _spriteLoader.IsCached(imageURL);
        }

        public void LoadFromDiskFor(IUIImage client)
        {
            ImageData alreadyLoaded = GetLoadedImage(client.ImageURL);
            if (alreadyLoaded != null)
            {
                client.ImageContent = alreadyLoaded.ImageContent;
            }
            else
            {
                // The client is registered even if a disk load for this URL is already running,
                // because the completion handler serves every waiting client with a matching URL.
                _clients.Add(client);
                client.InformLoadStarted();
                LoadImageFor(client, Source.Disk);
            }
        }

        public void LoadFromWebFor(IUIImage client, bool displayImageRequested)
        {
            _displayImagesRequested = displayImageRequested;
            _clients.Add(client);
            client.InformLoadStarted();
            LoadImageFor(client, Source.Web);
        }

        public void UnloadEveryImages()
        {
            _displayImagesRequested = false;
            RemoveLoadedImages();
            CancelImagesLoadingFromDisk();
            InformAndRemoveClients();
        }

        private void LoadImageFor(IUIImage client, Source source)
        {
            switch (source)
            {
                case Source.Disk:
                    // A fresh request takes back an earlier cancellation, so the upcoming result
                    // is used again.
                    _loadingFromDiskCancelled.Remove(client.ImageURL);

                    if (_loadingFromDiskImages.Add(client.ImageURL))
                        _spriteLoader.LoadSpriteFromDisk(client.ImageURL)
                            .Then(HandleOnImageLoadedFromDisk)
                            .Catch(x =>
                            {
                                Logger.Log("Loading sprite from disk failed with following error : " + x.Message +
                                           "\n" + x.StackTrace);
                                // A disk failure retries from the web, and its URL is no longer
                                // marked as loading from disk, so a later disk request starts a
                                // new load.
                                _loadingFromDiskImages.Remove(client.ImageURL);
                                // A disk failure retries from the web, not from disk.
                                _scheduler.WaitSeconds(TimeBeforeReload,
                                    () => RetryLoadImageFor(client, Source.Web));
                            });
                    break;
                case Source.Web:
                    // Add returns false while the URL is already loading from the web, so no
                    // second request is started for it.
                    if (_loadingFromWebImages.Add(client.ImageURL))
                        _spriteLoader.LoadSpriteFromWeb(client.ImageURL)
                            .Then(() => HandleOnImageLoadedFromWeb(client))
                            .Catch(x =>
                            {
                                Logger.Log("Loading sprite from web failed with following error : " + x.Message +
                                           "\n" + x.StackTrace);
                                // Unlike the disk case, the URL stays in the web-loading set until
                                // RetryLoadImageFor removes it, so the retry is not blocked by the
                                // check above.
                                _scheduler.WaitSeconds(TimeBeforeReload,
                                    () => RetryLoadImageFor(client, source));
                            });
                    break;
                default:
                    throw new ArgumentOutOfRangeException("source", source, null);
            }
        }

        private void HandleOnImageLoadedFromWeb(IUIImage client)
        {
            _loadingFromWebImages.Remove(client.ImageURL);

            // When display is wanted, a disk load follows the download to put the sprite on the
            // client; otherwise only the client's loading state ends.
            if (_displayImagesRequested)
                LoadFromDiskFor(client);
            else
                client.InformLoadEnded();
        }

        private void RemoveLoadedImages()
        {
            foreach (ImageData imageData in _loadedImages)
                UnloadImage(imageData.ImageContent);

            _loadedImages.Clear();
        }

        private void CancelImagesLoadingFromDisk()
        {
            // Only marks the URLs; the loads keep running and their results are discarded when
            // they arrive.
            foreach (var loadingFromDiskImage in _loadingFromDiskImages)
                _loadingFromDiskCancelled.Add(loadingFromDiskImage);
        }

        private void InformAndRemoveClients()
        {
            foreach (IUIImage imageClient in _clients)
            {
                imageClient.InformLoadEnded();
            }

            _clients.Clear();
        }

        private void RetryLoadImageFor(IUIImage client, Source source)
        {
            Logger.Log("Loading image failed, try reloading it for" + client.ImageURL);

            // Removes the URL from its in-flight set first, otherwise the Add check in
            // LoadImageFor would skip the new attempt.
            switch (source)
            {
                case Source.Disk:
                    _loadingFromDiskImages.Remove(client.ImageURL);
                    break;
                case Source.Web:
                    _loadingFromWebImages.Remove(client.ImageURL);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("source", source, null);
            }

            LoadImageFor(client, source);
        }

        private void HandleOnImageLoadedFromDisk(ImageData imageData)
        {
            _loadingFromDiskImages.Remove(imageData.ImageURL);

            // A cancelled result still clears the in-flight entry and ends the matching clients'
            // loading state, but it is neither cached nor assigned.
            if (!_loadingFromDiskCancelled.Contains(imageData.ImageURL))
                _loadedImages.Add(imageData);

            var imageClientWished = new List<IUIImage>();

            foreach (IUIImage client in _clients)
            {
                if (client.ImageURL != imageData.ImageURL)
                    continue;

                if (!_loadingFromDiskCancelled.Contains(imageData.ImageURL))
                {
                    // Frees the client's previous sprite before assigning the new one.
                    UnloadImage(client.ImageContent);
                    client.ImageContent = imageData.ImageContent;
                }

                client.InformLoadEnded();

                imageClientWished.Add(client);
            }

            // Served clients are removed after the loop because a HashSet cannot be modified while
            // it is being enumerated.
            foreach (IUIImage client in imageClientWished)
            {
                _clients.Remove(client);
            }
        }

        private void UnloadImage(object imageContent)
        {
            _spriteLoader.Unload(imageContent);
        }

        private ImageData GetLoadedImage(string imageURL)
        {
            return _loadedImages.FirstOrDefault(image => image.ImageURL == imageURL);
        }
    }
}
