/*
 * Shows a picture on a wanted poster from encoded image bytes, optionally with a print effect that
 * shrinks vertically over a given time and then hides. Print decodes the bytes into a new texture
 * and sprite and keeps the raw bytes in picture. GetSaveData stores those bytes, and ApplySaveData
 * prints them again without the effect. The created texture and sprite are destroyed when replaced
 * or in OnDestroy. Reset, ResetData and Initialize in play mode clear the picture.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    using Core;

    public class ItemWanted : ItemDraggable
    {
        [SerializeField]
        private SpriteRenderer pictureSprite;

        [SerializeField]
        private Transform printEffectSprite;

        [SerializeField]
        private bool saveDefaultPicture;

        /// <summary>
        /// Raw bytes last passed to Print; these, not the sprite, are what gets saved.
        /// </summary>
        private byte[] picture;

        private Tween printTween;

        /// <summary>
        /// Sprite built from the last bytes, kept so ReleasePicture can destroy it along with its
        /// texture.
        /// </summary>
        private Sprite createdSprite;

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                ResetPicture();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            ReleasePicture();
            if (printTween != null)
                printTween.Kill(true);
        }

        public void Print(byte[] bytes, float printSpeed = 0f)
        {
            SetSpriteFromBytes(bytes);

            // A value of 0 or less skips the tween and hides the print effect at once, as
            // ApplySaveData does by using the default.
            if (printSpeed > 0f)
            {
                // printSpeed is used as the tween duration in seconds, so a larger value prints
                // more slowly.
                printTween = printEffectSprite.DOScaleY(0f, printSpeed).SetEase(Ease.Linear).OnComplete(DisablePrintEffect);
            }
            else
            {
                DisablePrintEffect();
            }
        }

        private void DisablePrintEffect()
        {
            printTween = null;
            printEffectSprite.localScale = Vector3.zero;
            printEffectSprite.gameObject.SetActive(false);
        }

        private void SetSpriteFromBytes(byte[] bytes)
        {
            picture = bytes;
            ReleasePicture();
            // LoadImage replaces the 1×1 texture's size and contents with those of the decoded
            // image.
            var tex = new Texture2D(1, 1, TextureFormat.RGB24, false);
            tex.LoadImage(bytes);
            // Pivot (0.5, 0) anchors the sprite at its bottom centre.
            createdSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0f));
            pictureSprite.sprite = createdSprite;
        }

        private void ReleasePicture()
        {
            if (createdSprite == null)
                return;
            // Destroy is deferred and meant for play mode, so edit mode uses DestroyImmediate
            // instead.
            if (Application.isPlaying)
            {
                Destroy(createdSprite.texture);
                Destroy(createdSprite);
            }
            else
            {
                DestroyImmediate(createdSprite.texture);
                DestroyImmediate(createdSprite);
            }
            createdSprite = null;
        }

        public override void Reset()
        {
            base.Reset();
            ResetPicture();
        }

        public override void ResetData()
        {
            base.ResetData();
            ResetPicture();
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            var savedata = data as CameraPictureSaveData;
            if (savedata != null)
            {
                if (savedata.picture != null)
                {
                    Print(savedata.picture);
                }
            }
        }

        public override SaveData GetSaveData()
        {
            var fullData = new CameraPictureSaveData((ItemSaveData)base.GetSaveData());
            //如果没运行直接返回默认图片
            if (!Application.isPlaying && saveDefaultPicture)
            {
                // In the editor with saveDefaultPicture set, the sprite currently shown is encoded
                // to PNG so it is saved as the default picture.
                fullData.picture = pictureSprite.sprite.texture.EncodeToPNG();
            }
            else
            {
                fullData.picture = picture;
            }
            return fullData;
        }

        private void ResetPicture()
        {
            picture = null;
            pictureSprite.sprite = null;
        }
    }
}
