/*
 * Button view whose colors and label come from ButtonData. Initialize must run first, because it
 * fetches the Button and the child label that the ButtonData setter and Enable or Disable use. The
 * UI click handler forwards to Click, which must be assigned beforehand.
 */
namespace DRATEREX.IAP.Overlay.Unity
{
    using System;
    using JetBrains.Annotations;
    using Overlay.Data;
    using Overlay.UI;
    using UnityEngine;
    using UnityEngine.UI;

    public class UnityButton : MonoBehaviour, IUIButton
    {
        [SerializeField] private Image _buttonForground;
        [SerializeField] private Image _buttonShadow;
        
        private UnityLabel _buttonText;
        private ButtonData _buttonData;
        private Button _button;

        public Action Click { get; set; }

        public ButtonData ButtonData
        {
            get { return _buttonData; }
            set
            {
                _buttonData = value;

                // The foreground gets the data color made opaque. The optional shadow is that
                // color at half brightness, so red 0.8, green 0.4, blue 0.2 gives 0.4, 0.2, 0.1
                // with full alpha.
                _buttonForground.color = ColorConverter.ConvertToOpaqueColor32(value.BackgroundColor);
                
                if (_buttonShadow != null) 
                {
                    _buttonShadow.color = new Color(_buttonForground.color.r*0.5f, 
                                                    _buttonForground.color.g*0.5f, 
                                                    _buttonForground.color.b*0.5f, 
                                                   1f);
                }

                _buttonText.LabelData = value.LabelData;
            }
        }

        public virtual void Initialize()
        {
            _button = GetComponent<Button>();
            _buttonText = GetComponentInChildren<UnityLabel>();

			if (_buttonText != null)
            	_buttonText.Initialize();
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        [UsedImplicitly]
        public void Button_Click()
        {
            Click();
        }

        protected void Enable()
        {
            _button.interactable = true;
        }

        protected void Disable()
        {
            _button.interactable = false;
        }
    }
}
