/*
 * Swings a whack-a-mole hammer back and forth for as long as it is dragged, and hits a mole under
 * its hit points. A drag start builds an endlessly looping two-step tween: a swing toward the side
 * given by its position against switchPoint, then a return to upright. Each swing checks the hit
 * points for a mole, and each return restarts the loop if the hammer has crossed switchPoint. A
 * drag end or destroy kills the tween and sets the hammer upright again.
 */
namespace DRATEREX.Town.Mall {
    using DG.Tweening;
    using DRATEREX.Town.Core;
    using UnityEngine;

    public class ItemMoleMachineHammer : ItemDraggableStatic {
        [SerializeField] Transform hammer;
        [SerializeField] float speed = 0.25f;
        [SerializeField] Transform[] hitPoints;

        /// <summary>
        /// World x-position that decides which way the hammer swings.
        /// </summary>
        public Vector3 switchPoint;

        Sequence sequence;
        /// <summary>
        /// Direction that the running sequence was built for, compared against ExpectedDirection
        /// after each swing.
        /// </summary>
        bool currentDirection;

        /// <summary>
        /// True when the hammer is at or left of switchPoint; e.g. x 2 with switchPoint x 3 gives
        /// true and a swing to -70 degrees.
        /// </summary>
        public bool ExpectedDirection { get { return ((transform.position.x - switchPoint.x) <= 0f); } }

        protected override void OnDestroy() {
            base.OnDestroy();
            if (sequence != null) {
                sequence.Kill();
            }
        }

        protected override void HandleOnDragStartSpecificActions() {
            base.HandleOnDragStartSpecificActions();
            StartHit();
        }

        protected override void HandleOnDragEndSpecificActions() {
            base.HandleOnDragEndSpecificActions();
            ResetHammer();
        }

        void StartHit() {
            sequence = DOTween.Sequence();
            currentDirection = ExpectedDirection;
            // Hit checks happen at the end of the swing, not at its start.
            sequence.Append(hammer.DOLocalRotate(new Vector3(0f, 0f, currentDirection ? -70 : 70), speed).SetEase(Ease.Linear).OnComplete(OnHammerHit));
            sequence.Append(hammer.DOLocalRotate(Vector3.zero, speed).SetEase(Ease.Linear).OnComplete(OnHammerRevert));
            // -1 loops until the sequence is killed by ResetHammer or OnDestroy.
            sequence.SetLoops(-1);
        }

        void OnHammerHit() {
            ItemSoundManager.Instance.PlayCustomItemSound("WhackAMole_Mole_Punch", transform);
            for (int i = 0; i < hitPoints.Length; i++) {
                // Mirrors each hit point to the side of the swing: a local x of -0.4 becomes 0.4
                // when the direction is true and -0.4 when false.
                float xPos = Mathf.Abs(hitPoints[i].localPosition.x) * (currentDirection ? 1 : -1);
                hitPoints[i].localPosition = hitPoints[i].localPosition.CopyChangeX(xPos);
                // A zero direction makes this a query at the point itself rather than a cast along
                // a line.
                RaycastHit2D result = Physics2D.Raycast(hitPoints[i].position, Vector2.zero);
                if (result.transform != null && result.transform.name == "TapArea" && result.transform.parent != null && result.transform.parent.name == "Mole") {
                    result.transform.parent.GetComponent<MallArcadeMoleMachineItemMole>().OnHit();
                    // Stops after the first mole found, so one swing hits at most one mole.
                    return;
                }
            }
        }

        void OnHammerRevert() {
            // If the hammer was dragged across switchPoint during the swing, the loop is rebuilt
            // to swing the other way.
            if (ExpectedDirection != currentDirection) {
                ResetHammer();
                StartHit();
            }
        }

        void ResetHammer() {
            if (sequence != null) {
                sequence.Kill();
            }
            hammer.localEulerAngles = Vector3.zero;
        }
    }
}
