using System;
using UnityEngine;
using SVGImporter;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// Pets resort cake mold tool. Will controll the behaviour of cake mold tool.
    /// </summary>
    public class PetsResortCakeMoldTool : PetsResortCakeTools
    {

        /// <summary>
        /// The bake animation.
        /// </summary>
        [SerializeField]
        private Animation bakeAnimation;

        /// <summary>
        /// The name of bake animation.
        /// </summary>
        [SerializeField]
        private string bakeAnimationName;

        /// <summary>
        /// The cake that no bake.
        /// </summary>
        [SerializeField]
        private SVGRenderer[] noBakeCakeSVG;

        /// <summary>
        /// The area of big cake, one cake mold has three big cake area.
        /// </summary>
        [SerializeField]
        private ActionAreaAttach[] bigCakeArea;

        /// <summary>
        /// The bakeing svg.
        /// </summary>
        private SVGRenderer bakeingSVG;

        /// <summary>
        /// The Determines whether the cake mold's show the no bake svg.
        /// </summary>
        /// <value><c>true</c> if this instance can bake; otherwise, <c>false</c>.</value>
        public bool CanBake
        {
            // A mold counts as ready to bake only when every unbaked renderer is shown.
            get
            {
                return this.CheckBakeState();
            }
        }

        /// <summary>
        /// Gets the cake area.
        /// </summary>
        /// <value>The cake area.</value>
        public ActionAreaAttach[] CakeArea
        {
            get
            {
                return this.bigCakeArea;
            }
        }

        /// <summary>
        /// The big cake areas show or hide themselves as cakes come and go.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                // Init big cake area signal
                for (int i = 0; i < this.bigCakeArea.Length; i++)
                {
                   // The mold hears about cakes being added to or removed from its areas.
                   this.bigCakeArea[i].OnItemAttached += OnBigCakeAttached;
                   this.bigCakeArea[i].OnItemDetached += OnBigCakeDetached;
                }
                // The baking renderer must sit on the same object as the bake Animation.
                this.bakeingSVG = this.bakeAnimation.GetComponent<SVGRenderer>();

                // Init No bake cake svg
                for (int i = 0; i < this.noBakeCakeSVG.Length; i++)
                {
                    // A new mold starts empty, with no unbaked cake shown.
                    this.noBakeCakeSVG[i].enabled = false; ;
                }
            }
        }

        /// <summary>
        /// Unsubscribing stops the areas from calling into a destroyed mold.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            for (int i = 0; i < this.bigCakeArea.Length; i++)
            {
                this.bigCakeArea[i].OnItemAttached -= OnBigCakeAttached;
                this.bigCakeArea[i].OnItemDetached -= OnBigCakeDetached;
            }
        }

        /// <summary>
        /// Toggles the object. Keeps the no bake svg in the state it had before toggling.
        /// </summary>
        /// <param name="state">State.</param>
        /// <param name="withChildren">If set to <c>true</c> with children.</param>
        public override void ToggleObject(ObjectState state, bool withChildren = true)
        {
            // The ready state is read before the base toggle, because that toggle can change the
            // renderers' enabled flags.
            var canBake = this.CanBake;
            base.ToggleObject(state, withChildren);

            for (int i = 0; i < this.noBakeCakeSVG.Length; i++)
            {
                this.noBakeCakeSVG[i].enabled = canBake;
            }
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
                // Unwrapping clears any unbaked batter and the baking visual.
                this.SetBakeCakeState(false);
                if (this.bakeingSVG != null)
                    this.bakeingSVG.enabled = false;
            }
        }

        /// <summary>
        /// Bakes the the cake. Active cake area, when bake done.
        /// </summary>
        /// <param name="callBack">Call back.</param>
        public void BakeTheCake(Action callBack)
        {
            // 将三个蛋糕区域暂时激活
            for (var i = 0; i < this.bigCakeArea.Length; i++)
            {
                // All cake areas are shown during the bake. Empty ones are hidden again when a
                // cake leaves them.
                this.bigCakeArea[i].gameObject.SetActive(true);
            }

            // The unbaked batter is hidden as baking begins.
            SetBakeCakeState(false);

            if (this.bakeingSVG)
                this.bakeingSVG.enabled = true;

            this.bakeAnimation.Play(this.bakeAnimationName);
            // The callback is timed to the clip length, so it fires when the bake animation
            // finishes.
            float bakeTime = this.bakeAnimation[this.bakeAnimationName].length;
            InvokeHelper.Invoke<Action>(this.FinishBakeAnimation, callBack, bakeTime);   
        }

        /// <summary>
        /// When bake cake animation done.
        /// </summary>
        /// <param name="callBack">Call back.</param>
        private void FinishBakeAnimation(Action callBack)
        {
            if (this.bakeingSVG)
                this.bakeingSVG.enabled = false;
            
            // Sampling applies the current animation pose at once, so the result is visible in the
            // same frame.
            this.bakeAnimation.Sample();
            if (callBack != null)
                callBack();
        }

        /// <summary>
        /// When some new big cake is attached.
        /// </summary>
        /// <param name="area">Area.</param>
        /// <param name="item">Item.</param>
        private void OnBigCakeAttached(ActionAreaAttach area, ItemDraggable item)
        {
            // An area is shown while it holds a cake.
            area.gameObject.SetActive(true);
        }

        /// <summary>
        /// When big cake leave the cake mold.
        /// </summary>
        /// <param name="area">Area.</param>
        /// <param name="item">Item.</param>
        private void OnBigCakeDetached(ActionAreaAttach area, ItemDraggable item)
        {
            // An area is hidden once its cake is taken out.
            area.gameObject.SetActive(false);
        }

        /// <summary>
        /// When the cake bowl fill flour to cake mold.
        /// </summary>
        /// <returns><c>true</c>, if with flour was filled, <c>false</c> otherwise.</returns>
        /// <param name="flourCost">Flour cost.</param>
        public override bool FillWithFlour(out int flourCost)
        {
            // The cost is 3 whether or not the fill succeeds. The bowl only reads it on success.
            flourCost = 3;

            // A mold accepts batter only when it is neither filled nor holding baked cakes, so
            // each batch is poured once.
            var result = !this.CanBake && !this.HasCake();

            if (result)
                this.SetBakeCakeState(true);

            return result;
        }

        /// <summary>
        /// Sets the state of the bake cake.
        /// </summary>
        /// <param name="active">If set to <c>true</c> active.</param>
        private void SetBakeCakeState(bool active)
        {
            for (int i = 0; i < this.noBakeCakeSVG.Length; i++)
            {
                this.noBakeCakeSVG[i].enabled = active;
                // The color is reset to white on every change. Something else may tint these
                // renderers.
                this.noBakeCakeSVG[i].color   = Color.white;
            }
        }

        /// <summary>
        /// Checks the state of the bake.
        /// </summary>
        /// <returns><c>true</c>, if bake state was checked, <c>false</c> otherwise.</returns>
        private bool CheckBakeState()
        {
            for (int i = 0; i < this.noBakeCakeSVG.Length; i++)
            {
                if (!this.noBakeCakeSVG[i].enabled)
                    return false;
            }

            // With no unbaked renderers, the mold never counts as ready.
            return true && this.noBakeCakeSVG.Length > 0;
        }

        /// <summary>
        /// Determines whether this instance has cake.
        /// </summary>
        /// <returns><c>true</c> if this instance has cake; otherwise, <c>false</c>.</returns>
        private bool HasCake()
        {
            bool result = false;
            for (int i = 0; i < this.bigCakeArea.Length; i++)
            {
                if (this.bigCakeArea[i].PossessedObjects.Count > 0)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }
    }
}
