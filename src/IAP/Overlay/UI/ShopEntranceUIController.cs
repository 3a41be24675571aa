/*
 * Controls the starter shop button. The constructor initializes the UI and connects the button
 * click to the open-shop action, which runs only when the screen is not covered. When backend data
 * arrives, it shows or hides the button's exclamation point.
 */
using System;
using DRATEREX.IAP.Overlay.Data;
using UnityEngine;

namespace DRATEREX.IAP.Overlay.UI
{
    public class ShopEntranceUIController
    {
        private readonly IStarterUI _ui;
        private readonly IScreenInfo _screenInfo;
        private readonly Action _openShopAction;

        private IAPBackendData _data;

        public ShopEntranceUIController(IStarterUI ui, Action onOpenShop, IScreenInfo screenInfo)
        {
            _ui = ui;
            _ui.Initialize();
            // The click handler is assigned after Initialize.
            _ui.ShopButton.Click = ButtonClicked;

            _screenInfo = screenInfo;
            _openShopAction = onOpenShop;
        }

        public void ShowUI()
        {
            _ui.Show();
        }

        public void HideUI()
        {
            _ui.Hide();
        }

        public void ButtonClicked()
        {
            // A click while the screen is covered does nothing; it is not queued for later.
            if (!_screenInfo.IsScreenCovered())
                _openShopAction();
        }

        public void DoBackendDataLoaded(IAPBackendData data)
        {
            if (data.ExclamationPointDisplayed)
                _ui.DisplayExclamationPoint();
            else
                _ui.HideExclamationPoint();
        }
    }
}
