/*
 * Sticker badge on a store item. Initialize initializes the child label and finds an Image for the
 * background. Assigning StickerData first shows or hides the badge from IsEnable, then copies the
 * label data and an opaque background color. UnityUIItem turns the sticker on or off by assigning
 * a rebuilt StickerData through this setter.
 */
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Overlay.UI;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class UnitySticker : MonoBehaviour, IUISticker
    {
        private StickerData _stickerData;
        private UnityLabel _stickerLabel;
        private Image _background;

        public StickerData StickerData
        {
            get { return _stickerData; }

            set
            {
                _stickerData = value;
                if (value.IsEnable)
                {
                    Show();
                }
                else
                {
                    Hide();
                }
                // Label and color are applied even while hidden, so they are already current when
                // the sticker is shown again.
                SetLabel(value.LabelData);
                SetBackgroundColor(value.BackgroudColor.ConvertToOpaqueColor32());
            }
        }

        public void Initialize()
        {
            _stickerLabel = GetComponentInChildren<UnityLabel>();
            _stickerLabel.Initialize();
            // GetComponentInChildren checks this object first, so an Image on the sticker itself
            // is picked before any child's.
            _background = GetComponentInChildren<Image>();
        }

        private void SetLabel(LabelData labelData)
        {
            _stickerLabel.LabelData = labelData;
        }

        private void SetBackgroundColor(Color color)
        {
            _background.color = color;
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
