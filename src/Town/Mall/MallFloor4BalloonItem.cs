/*
 * Draggable balloon whose graphic comes from ItemBalloonManager by its type and level. A Big
 * balloon that is not wrapped hangs on a physical string: the string object shows, the balloon
 * body gets a dynamic Rigidbody2D and hinge joint, the hand point drops below it and the polygon
 * collider takes input. Every other case uses the small box collider with physics off. SetBalloon
 * applies these settings and fits the item's own box collider to the graphic's bounds. Initialize
 * must run first, since it fetches the rigidbody, joint and collider that other methods use. Type
 * and level are saved in BalloonSaveData.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class MallFloor4BalloonItem : ItemDraggable
    {
        public BalloonLevelEnum CurrentBalloonLevel
        {
            get
            {
                return balloonLevel;
            }
        }

        public BalloonTypeEnum CurrentBalloonType
        {
            get
            {
                return balloonType;
            }
        }

        #region Public

        public override void Initialize()
        {
            base.Initialize();
            // Fetched here and used by SetLineState and UpdateColliders; the balloon starts
            // kinematic until SetBalloon decides.
            ownCollider = GetComponent<BoxCollider2D>();
            ballRigidbody = balloonSVG.GetComponent<Rigidbody2D>();
            ballRigidbody.bodyType = RigidbodyType2D.Kinematic;
            ballHingeJoint = balloonSVG.GetComponent<HingeJoint2D>();
            lockRotation = false;
            SetBalloon(balloonLevel);
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);

            BalloonSaveData balloonData = data as BalloonSaveData;

            balloonType  = balloonData.BalloonType;
            balloonLevel = balloonData.BalloonLevel;

            SetBalloon(balloonLevel);
        }

        public override SaveData GetSaveData()
        {
            BalloonSaveData balloonSaveData = new BalloonSaveData((ItemSaveData)base.GetSaveData());

            balloonSaveData.BalloonLevel = balloonLevel;
            balloonSaveData.BalloonType  = balloonType;

            return balloonSaveData;
        }

        public override void Reset()
        {
            base.Reset();
            // Puts back the graphic the hinge physics may have swung, restoring its local pose.
            balloonSVG.transform.localRotation = Quaternion.identity;
            balloonSVG.transform.localPosition = Vector3.zero;

        }

        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData, bool withChildren)
        {
            base.OnWrapEffectToggled(wrapped, bySaveData, withChildren);

            // A wrapped balloon always shows the Small graphic, but balloonLevel is kept so
            // unwrapping restores it.
            if (wrapped)
            {
                SetBalloon(BalloonLevelEnum.Small);
            }
            else
            {
                SetBalloon(balloonLevel);
            }
            UpdateColliders(balloonSVG.vectorGraphics.bounds.size);
        }

        public override bool CanAttachArea(ActionArea area)
        {
            // A Big balloon may attach only to hand slots, the magic hat, diving and balloon table
            // areas, still subject to the base checks; any other area accepts it only when
            // wrapped, without consulting the base.
            if (balloonLevel == BalloonLevelEnum.Big)
            {
                if (area is ActionAreaAnimalHandSlot || area is Floor4MagicHatArea || area is ActionAreaDiving || area is Floor4BalloonTableArea)
                    return base.CanAttachArea(area);
                else
                    return false || IsWrapped();
            }
            else
                return base.CanAttachArea(area);
        }

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            // On drag start the graphic is reset to the stored level and the own collider
            // refitted; string and input colliders are left as they were.
            ChangeBalloon(balloonLevel);
        }

        public void ChangeBalloon(BalloonLevelEnum currentBallLevel)
        {
            balloonSVG.vectorGraphics = ItemBalloonManager.GetBalloonItemSVGAsset(balloonType, currentBallLevel);
            UpdateColliders(balloonSVG.vectorGraphics.bounds.size);
        }

        /// <summary>
        /// With needChangeBalloon false only the level is recorded and the collider refitted to the
        /// current graphic, so the visual and string keep the old level until SetBalloon runs.
        /// </summary>
        public void ChangeBalloonLevel(BalloonLevelEnum currentBallLevel, bool needChangeBalloon = true)
        {
            balloonLevel = currentBallLevel;
            if (needChangeBalloon)
            {
                SetBalloon(balloonLevel);
            }
            else
            {
                UpdateColliders(balloonSVG.vectorGraphics.bounds.size);
            }
        }

        public AnimalAttachPoint GetAttachPoint(AnimalHandSide handSide)
        {
            // Flag match: a point qualifies when its handside includes every bit of handSide; the
            // first such point is returned, or the default value when none matches.
            return animalAttachPoints.Find(p => (p.handside & handSide) == handSide);
        }

        public void SetLineState(bool active)
        {
            balloonStringObj.SetActive(active);
            if(active)
            {
                ballRigidbody.bodyType   = RigidbodyType2D.Dynamic;
                ballRigidbody.simulated  = true;
                ballHingeJoint.enabled   = true;
            }
            else
            {
                ballRigidbody.bodyType   = RigidbodyType2D.Kinematic;
                ballRigidbody.simulated  = false;
                ballHingeJoint.enabled   = false;
            }
        }

        public void SetRaycastTransform(Transform targetTransform)
        {
            raycastTransform = targetTransform;
        }
        #endregion

        #region Private

        private void SetBalloon(BalloonLevelEnum currentBallLevel)
        {
            balloonSVG.vectorGraphics = ItemBalloonManager.GetBalloonItemSVGAsset(balloonType, currentBallLevel);

            if (currentBallLevel == BalloonLevelEnum.Big && !IsWrapped())
            {
                SetLineState(true);
                // Places the hand attach point at (0, -4) local, below the item origin.
                attachHandPoint.localPosition = - Vector2.up * 4;
                bigCollider.enabled = true;
                smallCollider.enabled = false;
                inputCollider = bigCollider;
            }
            else
            {
                SetLineState(false);
                attachHandPoint.localPosition = Vector2.zero;
                bigCollider.enabled = false;
                smallCollider.enabled = true;
                // make sure all inputs are detected via same inputCollider
                inputCollider = smallCollider;
                // fix problem with disabled svg rotation despite disabled balloon strings...
                balloonSVG.transform.localPosition = Vector2.zero;
                balloonSVG.transform.localRotation = Quaternion.identity;
            }

            UpdateColliders(balloonSVG.vectorGraphics.bounds.size);
        }

        private void UpdateColliders(Vector2 svgSize)
        {
            // Skipped until Initialize has fetched the collider.
            if (ownCollider != null)
            {
                ownCollider.size   = svgSize;
                // An offset of half the height puts the collider's bottom edge at the pivot; for
                // bounds 2 by 3 the offset is (0, 1.5) and the box spans y 0 to 3.
                ownCollider.offset = new Vector2(0, svgSize.y / 2);
            }
        }

        #endregion

        #region Variables

        [SerializeField]
        private BalloonTypeEnum balloonType;
        [SerializeField]
        private BalloonLevelEnum balloonLevel;
        [SerializeField]
        private Transform attachHandPoint;
        [SerializeField]
        private SVGImporter.SVGRenderer balloonSVG;
        [SerializeField]
        private GameObject balloonStringObj;
        [SerializeField]
        private BoxCollider2D smallCollider;
        [SerializeField]
        private PolygonCollider2D bigCollider;

        private BalloonStateEnum currentBalloonState;
        private BoxCollider2D    ownCollider;
        private Rigidbody2D      ballRigidbody;
        private HingeJoint2D     ballHingeJoint;
        private bool             lockRotation;

        #endregion
    }
}
