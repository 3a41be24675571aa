using UnityEngine;
using DRATEREX.Town.Core;
using DG.Tweening;
using SVGImporter;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// This save data stores the pastry bag type as its enum's integer value.
    /// </summary>
    public class PastryBagSaveData : ItemSaveData
	{
		public int PastryBagIndex;

		public PastryBagSaveData(ItemSaveData itemData) : base(itemData)
		{
		}
	}

    /// <summary>
    /// Pets resort cake pastry bag.
    /// </summary>
    public class PetsResortCakePastryBag : PetsResortCakeTools
    {
        /// <summary>
        /// The type of the pastry bag.
        /// </summary>
        [SerializeField]
        private PastryBagTypeEnum pastryBagType;

        /// <summary>
        /// Current pastry bag SVG.
        /// </summary>
        [SerializeField]
        private SVGRenderer pastryBagSVG;

        /// <summary>
        /// All of the tye of pastry bag's svg assets.
        /// </summary>
        [SerializeField]
        private SVGAsset[] pastryBagAsset;

        /// <summary>
        /// The rotate angle.
        /// </summary>
        [SerializeField]
        private float rotateAngle = 145f;

        /// <summary>
        /// The rotate to pouring time.
        /// </summary>
        [SerializeField]
        private float rotateToPouringTime = 0.3f;

        /// <summary>
        /// The rotate to default time.
        /// </summary>
        [SerializeField]
        private float rotateToDefaultTime = 0.3f;

        /// <summary>
        /// Gets the index of the decorate.
        /// </summary>
        /// <value>The index of the decorate.</value>
        public PastryBagTypeEnum CurrentPastryBagType { get { return this.pastryBagType; }}

        public override void Initialize()
		{
            base.Initialize();
			// The enum value indexes pastryBagAsset, so the assets must be in enum order.
			this.pastryBagSVG.vectorGraphics = this.pastryBagAsset[(int)this.pastryBagType];
		}

        public override void ApplySaveData(SaveData data)
		{
            base.ApplySaveData(data);

			var saveData = data as PastryBagSaveData;
            // The type is restored before the sprite, so CurrentPastryBagType matches the graphic
            // shown.
            this.pastryBagType = (PastryBagTypeEnum)saveData.PastryBagIndex;
			this.pastryBagSVG.vectorGraphics = this.pastryBagAsset[saveData.PastryBagIndex];
		}

		public override SaveData GetSaveData()
		{
			var data             = new PastryBagSaveData((ItemSaveData)base.GetSaveData());
			data.PastryBagIndex  = (int)this.pastryBagType;
			return data;
		}

        /// <summary>
        /// Killing the tweens stops rotations from running on a destroyed transform.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            this.transform.DOKill();
        }

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            // Wrapped bags do not tilt to pour.
            if (!IsWrapped())
                this.RotateToPouring();
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            // The bag starts rotating back before the base drag-end logic runs.
            this.RotateToDefault();
            base.HandleOnDragEndSpecificActions();
        }

        public override void OnAttachedToArea(ActionArea area)
        {
            // Killing with complete set to true finishes the rotation at once, so the bag attaches
            // at its final angle.
            this.transform.DOKill(true);
            base.OnAttachedToArea(area);
        }

        /// <summary>
        /// Rotates to pouring.
        /// </summary>
        private void RotateToPouring()
        {
            this.transform.DOKill();
            // Killing first stops a rotation back to default from fighting the tilt.
            this.transform.DOLocalRotate(new Vector3(0f, 0f, this.rotateAngle), this.rotateToPouringTime, RotateMode.Fast);
        }

        /// <summary>
        /// Rotates to default.
        /// </summary>
        private void RotateToDefault()
        {
            this.transform.DOKill();
            this.transform.DOLocalRotate(Vector3.zero, this.rotateToDefaultTime, RotateMode.Fast);
        }

    }
}
