/*
 * Loads item images for the store. Images already cached are read from disk right away, and the
 * missing ones are fetched from the web one at a time, half a second apart, through the scheduler.
 * Each load or unload call first stops any pending scheduled step and clears the queue, so only
 * the latest item set is processed.
 */
using System.Collections.Generic;

namespace DRATEREX.IAP.Overlay.UI
{
    public class ImageLoaderFlow : IImageLoaderFlow
    {
        private readonly ItemImageLoader _imageLoader;
        private readonly IScheduler _scheduler;

        private const float LoadingInterval = 0.5f;

        /// <summary>
        /// A stack, so uncached items are fetched from the web in the reverse of their enumeration
        /// order.
        /// </summary>
        private readonly Stack<IUIItem> _uiItemsWaitingToBeLoaded = new Stack<IUIItem>();
        /// <summary>
        /// Handle of the pending scheduled step. It is only stopped while the stack is not empty,
        /// which is the only time a step can be waiting.
        /// </summary>
        int _waitTaskID;

        public ImageLoaderFlow(ItemImageLoader imageLoader, IScheduler scheduler)
        {
            _imageLoader = imageLoader;
            _scheduler = scheduler;
        }

        public void LoadFromDiskAndWebImagesFor(IEnumerable<IUIItem> items)
        {
            if (IsLoading())
                _scheduler.Stop(_waitTaskID);

            _uiItemsWaitingToBeLoaded.Clear();

            foreach (IUIItem item in items)
            {
                if (_imageLoader.IsCached(item.Image.ImageURL))
                    _imageLoader.LoadFromDiskFor(item.Image);
                else
                    _uiItemsWaitingToBeLoaded.Push(item);
            }

            // true makes each web-fetched image display once it arrives; the background variant
            // passes false.
            LoadMissingImageFromWebOneByOne(true);
        }

        public void UnloadImages()
        {
            if (IsLoading())
                _scheduler.Stop(_waitTaskID);

            _imageLoader.UnloadEveryImages();

            _uiItemsWaitingToBeLoaded.Clear();
        }

        public void LoadInBackgroundWebImagesFor(IEnumerable<IUIItem> items)
        {
            if (IsLoading())
                _scheduler.Stop(_waitTaskID);

            _uiItemsWaitingToBeLoaded.Clear();
            foreach (var item in items)
            {
                if (_imageLoader.IsCached(item.Image.ImageURL))
                    continue;

                _uiItemsWaitingToBeLoaded.Push(item);
            }

            LoadMissingImageFromWebOneByOne(false);
        }

        /// <summary>
        /// Fetches one item right away and schedules the next call only while items remain. For
        /// example, with three uncached items the fetches start at 0, 0.5 and 1.0 seconds, and no
        /// step is scheduled after the last pop.
        /// </summary>
        private void LoadMissingImageFromWebOneByOne(bool thenDisplay)
        {
            if (_uiItemsWaitingToBeLoaded.Count > 0)
            {
                IUIItem item = _uiItemsWaitingToBeLoaded.Pop();
                _imageLoader.LoadFromWebFor(item.Image, thenDisplay);
            }

            if (_uiItemsWaitingToBeLoaded.Count > 0)
                _waitTaskID = _scheduler.WaitSeconds(LoadingInterval,
                    () => LoadMissingImageFromWebOneByOne(thenDisplay));
        }

        private bool IsLoading()
        {
            return _uiItemsWaitingToBeLoaded.Count > 0;
        }
    }
}
