/*
 * Store item tile that exposes its child views through IUIItem and manages a greyed-out look.
 * Greying out backs up the buy button color and sticker visibility, then paints the button, title
 * and description grey, greys the image and hides the sticker. Un-greying restores from that
 * backup, but only if one was taken. Recycle resets the tile for reuse and hides it.
 */
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Overlay.UI;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class UnityUIItem : MonoBehaviour, IUIItem
    {
        [SerializeField] private ItemSize _itemSize;
        [SerializeField] private UnityLabel _title;
        [SerializeField] private UnityLabel _description;
        [SerializeField] private UnityButton _button;
        [SerializeField] private UnityButton _videoButton;
        [SerializeField] private GameObject _largeAreaVideoButtonGO; 
        [SerializeField] private UnityImage _image;
        [SerializeField] private UnitySticker _sticker;

        [SerializeField] private Color _greyColor;
        [SerializeField] private Image[] imageCorners;
        /// <summary>
        /// Holds the current state so the setter can skip repeated assignments.
        /// </summary>
        private bool _greyedOut = false;

        private static readonly Color _normalTileTextColor = Color.white;
        
        private Color _normalButtonColor;
        private RectTransform _rectTransform;

        private bool _stickerEnabled;

        /// <summary>
        /// False until the first grey-out, so UnGreyOut never restores values that were never
        /// captured.
        /// </summary>
        private bool _hasBackedUpValues;

        public string ID { get; set; }

        public ItemSize ItemSize
        {
            get { return _itemSize; }
        }

        public IUILabel Title
        {
            get { return _title; }
        }

        public IUILabel Description
        {
            get { return _description; }
        }

        public IUIButton BuyButton
        {
            get { return _button; }
        }

        public IUIButton VideoButton
        {
            get { return _videoButton; }
        }

        public IUIImage Image
        {
            get { return _image; }
        }

        public IUISticker Sticker
        {
            get { return _sticker; }
        }

        public bool GreyedOut
        {
            get { return _greyedOut; }
            set
            {
                // Assigning the same value does nothing, so greying twice cannot back up the grey
                // values over the real ones.
                if (_greyedOut == value)
                {
                    return;
                }

                _greyedOut = value;
                if (_greyedOut)
                {
                    GreyOut();
                }
                else
                {
                    UnGreyOut();
                }
            }
        }

        /// <summary>
        /// Child views are initialized here because their data setters rely on components cached
        /// during Initialize.
        /// </summary>
        public void Initialize()
        {
            BuyButton.Initialize();
            Title.Initialize();
            Description.Initialize();
            Image.Initialize();
            Sticker.Initialize();
        }

        public void Show()
        {
            // Text colors are reset to white before showing, so the tile starts with normal text
            // each time it appears.
            SetNormalTitleAndDescriptionColors();
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void GreyOut()
        {
            // Must come before the grey painting below; otherwise the backup would capture grey as
            // the normal color.
            BackupValues();

            _image.GreyOut();
            SetBuyButtonColor(_greyColor);
            SetTitleColor(_greyColor);
            SetDescriptionColor(_greyColor);
            EnableSticker(false);
        }

        private void UnGreyOut()
        {
            if (!_hasBackedUpValues)
            {
                return;
            }

            _image.UnGreyOut();
            SetBuyButtonColor(_normalButtonColor);
            SetNormalTitleAndDescriptionColors();
            EnableSticker(_stickerEnabled);
        }

        private void SetNormalTitleAndDescriptionColors()
        {
            SetTitleColor(_normalTileTextColor);
            SetDescriptionColor(_normalTileTextColor);
        }

        private void BackupValues()
        {
            // Captured again on every grey-out, so data assigned while the tile was not greyed
            // becomes the new normal.
            _normalButtonColor = BuyButton.ButtonData.BackgroundColor;
            _stickerEnabled = Sticker.StickerData.IsEnable;
            _hasBackedUpValues = true;
        }

        private void EnableSticker(bool isEnabled)
        {
            // Builds a new StickerData that keeps the color and label, because the sticker applies
            // changes only through its setter, which shows or hides it and re-applies both.
            Sticker.StickerData = new StickerData
            {
                BackgroudColor = Sticker.StickerData.BackgroudColor,
                LabelData = Sticker.StickerData.LabelData,
                IsEnable = isEnabled
            };
        }

        private void SetBuyButtonColor(Color color)
        {
            // Replaces ButtonData with a new object that keeps the label and changes only the
            // background; any field not listed here takes its default value in the new object.
            BuyButton.ButtonData = new ButtonData
            {
                BackgroundColor = color,
                LabelData = BuyButton.ButtonData.LabelData
            };
        }
        
        private void SetTitleColor(Color color)
        {
            // Keeps the text and replaces the color; the UnityLabel setter writes both to its Text
            // component, with the color made opaque.
            Title.LabelData = new LabelData
            {
                TextColor = color,
                Text = Title.LabelData.Text,
            };
        }

        private void SetDescriptionColor(Color color)
        {
            Description.LabelData = new LabelData
            {
                TextColor = color,
                Text = Description.LabelData.Text,
            };
        }

        public void Recycle()
        {
            // Un-greying first restores the button color and sticker from the backup before the
            // rest of the reset.
            GreyedOut = false;
            VideoButton.Hide();
            // Clears the image so a reused tile does not show the previous item's picture.
            _image.ImageContent = null;
            _largeAreaVideoButtonGO.SetActive(false);
            SetNormalTitleAndDescriptionColors();
            Hide();
        }

        /// <summary>
        /// Every corner image gets the color with alpha forced to 255, so (10, 20, 30, 0) becomes
        /// (10, 20, 30, 255).
        /// </summary>
        public void SetBackgroundColorReference(Color32 color32)
        {
            var opaqueColor = color32.ConvertToOpaqueColor32();
            
            foreach (var cornerImage in imageCorners)
            {
                cornerImage.color = opaqueColor;
            }
        }

        public void ShowVideoButton()
        {
            VideoButton.Show();
            // The large-area video button is shown along with the small one, and Recycle hides
            // both again.
            _largeAreaVideoButtonGO.SetActive(true);
        }
    }
}
