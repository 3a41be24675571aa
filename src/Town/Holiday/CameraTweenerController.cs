/*
 * Slides a camera target sideways with a DOTween tween and shows a blocking object while it moves.
 * MoveCamera does nothing until the scene has signalled that it is initialized, which is when the
 * camera target is fetched. It also does nothing while a previous move is still active. Touching
 * the block ends the move early.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DG.Tweening;
using ZenvoRix;
namespace DRATEREX.Town.Holiday
{
    public class CameraTweenerController : ObjectInitializer
    {
        [SerializeField]
        CameraController cameraController;
        [SerializeField]
        GameObject block;

        Transform cameraTarget;
        Tweener tween;
        bool isSceneInit;

        void OnDestroy()
        {
            if (tween != null)
                tween.Kill();
        }

        public override void Initialize()
        {
            base.Initialize();

            if (Application.isPlaying)
            {
                // Unsubscribing first keeps repeated Initialize calls from adding the handler
                // twice.
                LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInited;
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInited;
            }
        }

        void OnSceneInited()
        {
            cameraTarget = cameraController.GetCameraTarget();
            isSceneInit = true;
        }

        public void MoveCamera(Vector3 targetPosition, float duration, Ease ease)
        {
            if (!isSceneInit)
                return;

            if (tween != null && tween.IsActive())
                return;

            // Only the x coordinate of the target is used, so the camera keeps its y and z.
            tween = cameraTarget.DOMoveX(targetPosition.x, duration).SetEase(ease).OnComplete(() =>
            {
                block.SetActive(false);
            });

            block.SetActive(true);
        }

        public void OnBlockTouch()
        {
            block.SetActive(false);
            // Killing the tween skips its OnComplete, so the block is hidden here directly.
            tween.Kill();
        }
    }
} // namespace DRATEREX.Town.Holiday
