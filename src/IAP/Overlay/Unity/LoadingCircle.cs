/*
 * Spinner that tints each image with Color while keeping each image's own alpha, then rotates the
 * colors one step along the array every Framerate seconds. In edit mode Update only applies the
 * tint, so inspector changes show without the animation running.
 */
namespace DRATEREX.IAP.Overlay.Unity
{
    using System.Collections;
    using DRATEREX.Base;
    using UnityEngine;
    using UnityEngine.UI;

    [ExecuteInEditMode]
    public class LoadingCircle : MonoBehaviour
    {
        [SerializeField] private Image[] _images;
        public float Framerate = 0.1f;
        public Color Color = Color.white;

        private DPBaseTask _task;
        private bool _playing;

        public void Play()
        {
            // The playing flag makes Play and Stop idempotent, so a repeated Play does not start a
            // second coroutine.
            if (_playing) { return; }

            gameObject.SetActive(true);
            _task = new DPBaseTask(PlayCoroutine());
            _playing = true;
        }

        public void Stop()
        {
            if (!_playing) { return; }

            gameObject.SetActive(false);
            _task.Stop();
            _playing = false;
        }

        private IEnumerator PlayCoroutine()
        {
            while (true)
            {
                MultiplyColor();

                // Colors move toward higher indices and the last one wraps to index 0: alphas 0.2,
                // 0.5, 1 become 1, 0.2, 0.5. The last color is backed up first because the loop
                // overwrites it on its first pass.
                var backupColor = _images[_images.Length - 1].color;
                for (var i = _images.Length - 1; i >= 0; i--)
                {
                    if (i > 0)
                    {
                        _images[i].color = _images[i - 1].color;
                        continue;
                    }

                    _images[0].color = backupColor;
                }

                yield return new WaitForSeconds(Framerate);
            }
        }

        public void OnDestroy()
        {
            if (_task != null)
            {
                _task.Stop();
            }
        }

        #region Editor Specific functionality

        private void Update()
        {
            if (!Application.isPlaying)
            {
                MultiplyColor();
            }
        }

        #endregion

        private void MultiplyColor()
        {
            foreach (var image in _images)
            {
                image.color = new Color(Color.r, Color.g, Color.b, image.color.a);
            }
        }
    }
}
