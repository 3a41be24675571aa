/*
 * Shows a photo on a draggable item from encoded image bytes, optionally with a print effect that
 * shrinks an overlay vertically before hiding it. Print turns the bytes into a texture and sprite
 * that the item owns, releasing the previous pair first. It also keeps the raw bytes so
 * GetSaveData can write them back out. ApplySaveData replays Print with no animation, and
 * OnDestroy frees the owned texture and sprite.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class CameraPicture : ItemDraggable
    {
        #region MonoBehaviour
        protected override void OnDestroy()
        {
            base.OnDestroy();
            ReleasePicture();
            if(printTween != null)
            {
                // Kill(true) completes the tween first, so its OnComplete still runs
                // DisablePrintEffect.
                printTween.Kill(true);
            }
        }
        #endregion

        #region Public
        public void Print(byte[] bytes, float printSpeed = 0)
        {
            SetSpriteFromBytes(bytes);

            // A speed of zero or less, the default, skips the animation; otherwise printSpeed is
            // the tween duration in seconds.
            if(printSpeed > 0)
            {
                printTween = printEffectSprite.transform.DOScaleY(0, printSpeed).OnComplete(DisablePrintEffect);
            }
            else
            {
                DisablePrintEffect();
            }
        }

        private void DisablePrintEffect()
        {
            printTween = null;
            printEffectSprite.transform.localScale = Vector3.zero;
            printEffectSprite.enabled = false;
        }

        private void ReleasePicture()
        {
            if(createdSprite != null)
            {
                // Destroy is not allowed outside play mode, so edit-time calls use
                // DestroyImmediate.
                if(Application.isPlaying) { Destroy(createdSprite); Destroy(createdTexture); }
                else { DestroyImmediate(createdSprite); DestroyImmediate(createdTexture); }
            }
            createdSprite  = null;
            createdTexture = null;
        }

        private void SetSpriteFromBytes(byte[] bytes)
        {
            picture            = bytes;
            ReleasePicture();
            // LoadImage replaces the 1x1 size with the decoded image's dimensions.
            Texture2D texture = new Texture2D(1, 1, TextureFormat.RGB24, false);
            texture.LoadImage(bytes);
            createdTexture = texture;

            // Pivot (0.5, 0) anchors the sprite at its bottom centre.
            createdSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0));
            pictureSprite.sprite = createdSprite;

        }

        public override void Reset()
        {
            base.Reset();
            picture = null;
            pictureSprite.sprite = null;
        }

        public override void ResetData()
        {
            base.ResetData();
            
            picture              = null;
            pictureSprite.sprite = null;
        }

        #endregion

        #region Save & Load
        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);

            CameraPictureSaveData pictureSaveData = data as CameraPictureSaveData;

            if (pictureSaveData != null && pictureSaveData.picture != null)
            { 
                Print(pictureSaveData.picture);
            }
        }

        public override SaveData GetSaveData()
        {
            CameraPictureSaveData pictureSaveData = new CameraPictureSaveData((ItemSaveData)base.GetSaveData());
            // In the editor with saveDefaultPicture set, the sprite assigned in the scene is
            // encoded to PNG so it becomes the saved default; at runtime the last printed bytes
            // are saved, which may be null.
            if(!Application.isPlaying && saveDefaultPicture)
            {
                pictureSaveData.picture   = pictureSprite.sprite.texture.EncodeToPNG();
            }
            else
            {
                pictureSaveData.picture = picture;
            }
            return pictureSaveData;
        }
        #endregion

        #region Variables

        [SerializeField]
        private SpriteRenderer pictureSprite;
        [SerializeField]
        private SpriteRenderer printEffectSprite;

        [SerializeField]
        private bool saveDefaultPicture;

        private byte[] picture;
        private Tween printTween;
        private Texture2D createdTexture;
        private Sprite createdSprite;

        #endregion
    }
}
