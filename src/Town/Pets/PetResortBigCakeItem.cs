using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// Cake decoration save data.
    /// </summary>
    public class CakeDecorationSaveData : ConsumeableSaveData
    {
        /// <summary>
        /// The index of decoration.
        /// </summary>
        public int DecorateIndex;


        /// <summary>
        /// The count of candy.
        /// </summary>
        public int CandyCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="DRATEREX.Town.Pets.CakeDecorationSaveData"/> class.
        /// </summary>
        /// <param name="itemData">Item data.</param>
        public CakeDecorationSaveData(ConsumeableSaveData itemData) : base(itemData)
        {
            // foodType and foodSVGIndex are copied again from the given data, on top of the base
            // copy.
            this.foodType = itemData.foodType;
            this.foodSVGIndex = itemData.foodSVGIndex;
        }
    }

    /// <summary>
    /// Pet resort big cake item. Will control the behaviour of cake.
    /// </summary>
	public class PetResortBigCakeItem : ItemConsumable
    {
        /// <summary>
        /// Cake decoration list, different decoration tools has different SVG.
        /// </summary>
        [SerializeField]
        SVGImporter.SVGRenderer[] cakeDecoration;

        /// <summary>
        /// Candy SVG list, player can put multiple candy in cake.
        /// </summary>
        [SerializeField]
        SVGImporter.SVGRenderer[] candySVG;

        /// <summary>
        /// The max count of candy on the cake.
        /// </summary>
        public const int MaxCandyCount = 4;

        /// <summary>
        /// Count of candy.
        /// </summary>
        int candyCount = 0;

        /// <summary>
        /// The index of decoration sulpture.
        /// </summary>
        int decorateIndex = -1;

        /// <summary>
        /// Gets a value indicating whether this <see cref="DRATEREX.Town.Pets.PetResortBigCakeItem"/> has not decoration.
        /// </summary>
        /// <value><c>true</c> if have not decoration; otherwise, <c>false</c>.</value>
        public bool HaveNotDecoration
        {
            // -1 means no decoration. Any index of zero or more counts as decorated.
            get { return this.decorateIndex < 0; }
        }

        /// <summary>
        /// Applys the save data. Set decoration type, and candy count.
        /// </summary>
        /// <param name="data">Data.</param>
        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);

            // The data must be a CakeDecorationSaveData. Any other type gives null and throws on
            // the next line.
            var saveData = data as CakeDecorationSaveData;
            this.decorateIndex = saveData.DecorateIndex;
            this.candyCount = saveData.CandyCount;

            // The fields are assigned first and then passed back in. The decorate sound only plays
            // when the index changes, so loading stays silent.
            this.SetCakeDecoration(this.decorateIndex);
            this.SetCakeCandyCount(this.candyCount);
        }

        /// <summary>
        /// Gets the save data.
        /// </summary>
        /// <returns>The save data.</returns>
        public override SaveData GetSaveData()
        {
            // This wraps the base consumable data so the food fields are saved along with
            // decoration and candy.
            var data = new CakeDecorationSaveData((ConsumeableSaveData)base.GetSaveData());
            data.DecorateIndex = this.decorateIndex;
            data.CandyCount = this.candyCount;
            return data;
        }

        /// <summary>
        /// When player toggle the wrap effect.
        /// </summary>
        /// <param name="wrapped">If set to <c>true</c> wrapped.</param>
        /// <param name="bySaveData">If set to <c>true</c> by save data.</param>
        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData)
        {
            base.OnWrapEffectToggled(wrapped, bySaveData);
            if (!wrapped)
            {
                // Unwrapping restores the saved decoration and candy visuals.
                this.SetCakeDecoration(this.decorateIndex);
                this.SetCakeCandyCount(this.candyCount);
            }
        }

        /// <summary>
        /// Toggles the object. Restores decoration and candy when the state is active.
        /// </summary>
        /// <param name="state">State.</param>
        /// <param name="withChildren">If set to <c>true</c> with children.</param>
        public override void ToggleObject(ObjectState state, bool withChildren = true)
        {
            base.ToggleObject(state, withChildren);

            if (state == ObjectState.Active)
            {
                // Reactivation restores the decoration and candy visuals. The base toggle may have
                // changed those renderers.
                this.SetCakeDecoration(this.decorateIndex);
                this.SetCakeCandyCount(this.candyCount);
            }
        }

        /// <summary>
        /// Sets the cake decoration.
        /// </summary>
        /// <param name="index">Index.</param>
        public void SetCakeDecoration(int index)
        {
            // The sound plays only when the index really changes.
            if (this.decorateIndex != index)
                ItemSoundManager.Instance.PlayCustomItemSound("PetResort_Cake_Decorate_Bag", this.transform, true);

            this.decorateIndex = index;

            // At most one decoration renderer is shown. Any index outside the array, including -1,
            // hides them all.
            for (int i = 0; i < this.cakeDecoration.Length; i++)
            {
                if (i == index)
                    this.cakeDecoration[i].enabled = true;
                else
                    this.cakeDecoration[i].enabled = false;
            }
        }

        /// <summary>
        /// Sets the cake candy count.
        /// </summary>
        /// <param name="count">Count.</param>
        public void SetCakeCandyCount(int count)
        {
            // The count never goes down. A lower value is ignored and changes neither the count
            // nor the visuals.
            if (count < this.candyCount)
            {
                return;
            }
            else if (count != this.candyCount)
            {
                ItemSoundManager.Instance.PlayCustomItemSound("PetResort_Cake_Decorate_Sprinkle", this.transform, true);
            }

            this.candyCount = count;
            // The first count renderers are shown and the rest hidden. A count above the array
            // length just shows them all.
            for (int i = 0; i < this.candySVG.Length; i++)
            {
                if (i < count)
                {
                    // The enabled state is set only when it differs from the wanted state.
                    if (!this.candySVG[i].enabled)
                        this.candySVG[i].enabled = true;
                }
                else
                {
                    if (this.candySVG[i].enabled)
                        this.candySVG[i].enabled = false;
                }
            }
        }
    }
}
