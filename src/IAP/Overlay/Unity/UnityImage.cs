/*
 * Image view that shows a sprite, greys it out through a shader property and runs a loading circle
 * while its content loads. Initialize must run before any other member, because it fetches the
 * Image.
 */
namespace DRATEREX.IAP.Overlay.Unity
{
    using Overlay.UI;
    using UnityEngine;
    using UnityEngine.UI;

    public class UnityImage : MonoBehaviour, IUIImage
    {
        [SerializeField] private LoadingCircle _loadingCircle;
        [SerializeField] private Material _imageMaterial;

        private Image _image;

        public string ImageURL { get; set; }

        public object ImageContent 
        { 
            get { return _image.sprite; }
            set { _image.sprite = (Sprite)value; }
        }

        public void Initialize()
        {
            _image = GetComponent<Image>();
            // Copying the material means setting _Grey affects only this image, not others that
            // share the asset.
            _image.material = new Material(_imageMaterial);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void GreyOut()
        {
            _image.material.SetFloat("_Grey", 1);
            // Turning the image off and on again leaves it enabled as before, but makes the
            // graphic rebuild with the changed material property.
            _image.enabled = !_image.enabled;
            _image.enabled = !_image.enabled;
        }

        public void UnGreyOut()
        {
            _image.material.SetFloat("_Grey", 0);
            _image.enabled = !_image.enabled;
            _image.enabled = !_image.enabled;
        }

        public void InformLoadStarted()
        {
            _loadingCircle.Play();
        }

        public void InformLoadEnded()
        {
            _loadingCircle.Stop();
        }
    }
}
