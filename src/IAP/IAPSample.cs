/*
 * Drives a demo scene in which only the initialize button is visible at first. Pressing it
 * installs the sample listener and launches the DPBase utilities and modules. Once they report
 * that they have launched, the show and hide starter buttons appear, and those call into IAP.
 * Update spins an optional image on every frame.
 */
using DRATEREX.Base;
using JetBrains.Annotations;
using UnityEngine;

namespace DRATEREX.IAP
{
    public class IAPSample : MonoBehaviour
    {
        [SerializeField] private GameObject _initializeIAPButton;
        [SerializeField] private GameObject _showStarterButton;
        [SerializeField] private GameObject _hideStarterButton;
        [SerializeField] private Transform imageToRotate;
        [SerializeField] private float rotateSpeed = 80f;

        private void Start()
        {
            _initializeIAPButton.SetActive(true);
            _showStarterButton.SetActive(false);
            _hideStarterButton.SetActive(false);
        }

        void Update()
        {
            if (imageToRotate != null)
            {
                // Negative forward turns the image clockwise; with rotateSpeed 80 it turns 80
                // degrees per second, whatever the frame rate.
                imageToRotate.Rotate(-Vector3.forward * Time.deltaTime * rotateSpeed);
            }
        }

        [UsedImplicitly]
        public void InitializeIAP()
        {
            // Hiding the button prevents a second initialization, which would also add a second
            // event subscription.
            _initializeIAPButton.SetActive(false);

            IAP.Listener = new IAPListenerSample();
            // Subscribes before launching, so the completion event is caught even if it fires
            // during the launch call itself.
            DPBase.Instance.OnUtilitiesAndModulesLaunched += HandleOnUtilitiesAndModulesLaunched;
            DPBase.Instance.LaunchUtilitiesAndModules();
        }

        private void HandleOnUtilitiesAndModulesLaunched()
        {
            // Unsubscribes on the first call, so the handler runs only once even if the event
            // fires again.
            DPBase.Instance.OnUtilitiesAndModulesLaunched -= HandleOnUtilitiesAndModulesLaunched;

            // You can show the starter ui after or before utilities or modules launched anytime.
            _showStarterButton.SetActive(true);
            _hideStarterButton.SetActive(true);
        }

        [UsedImplicitly]
        public void ShowStarter()
        {
            IAP.ShowStarterUI();
        }

        [UsedImplicitly]
        public void HideStarter()
        {
            IAP.HideStarterUI();
        }
    }
}
