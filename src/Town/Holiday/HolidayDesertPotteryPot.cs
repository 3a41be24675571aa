/*
 * A draggable clay pot that moves through several states: unshaped clay, a random shape, a base
 * color with up to three painted prints, baked, and broken when hit. typeList and colorList hold
 * the whole appearance and are what save data stores. Every mutator edits them and then calls
 * UpdateVisual, which picks SVG graphics from svgDataList and resizes the pivot and both colliders
 * to fit the base graphic. Shape changes are allowed only on a bare pot, brushing only once a
 * shape exists, and Revert returns everything to clay.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using SVGImporter;

namespace DRATEREX.Town.Holiday
{
    public class HolidayDesertPotteryPot : DRATEREX.Town.Core.ItemDraggable
    {
        [SerializeField]
        private bool baked = false;

        [SerializeField]
        private bool broken = false;

        /// <summary>
        /// Slot 0 is the shape index into svgDataList, where -1 means unshaped clay; slots 1 to 3
        /// hold the print type of the top, middle and bottom bands, where -1 means no print.
        /// </summary>
        [SerializeField]
        private List<int> typeList = new List<int>() { -1, -1, -1, -1 };

        /// <summary>
        /// Slot 0 indexes the base color lists. Slots 1 to 3 hold each band's print color, and a 0
        /// there marks the band as free for BrushPaint.
        /// </summary>
        [SerializeField]
        private List<int> colorList = new List<int>() { 0, 0, 0, 0 };

        [SerializeField]
        private Transform pivot;

        [SerializeField]
        private DRATEREX.Town.Core.StreetSVGAnimator creatingAnimator;

        [SerializeField]
        private BoxCollider2D dragCollider;

        [SerializeField]
        private BoxCollider2D checkingCollider;

        [SerializeField]
        private List<SVGRenderer> renderList;

        [SerializeField]
        private List<SVGAsset> mudSVGList;

        [SerializeField]
        private List<HolidayDesertPotteryPotSVGData> svgDataList;

        [SerializeField]
        private Core.EffectController breakEffect;

        private HolidayDesertPotteryPotSVGData curSVGData;

        /// <summary>
        /// True while the shape-forming frame sequence started by ChangeShape is still playing.
        /// </summary>
        public bool IsChangingShape => creatingAnimator.isPlaying;

        public bool IsInClayState => typeList[0] == -1;

        /// <summary>
        /// A shape can be rerolled only on an unbaked, idle pot with no base color and no prints;
        /// any brushing at all blocks further reshaping.
        /// </summary>
        public bool CanChangeShape
        {
            get
            {
                if (baked || creatingAnimator.isPlaying)
                    return false;

                foreach (var i in colorList)
                {
                    if (i > 0)
                        return false;
                }

                for (int i = 1; i < typeList.Count; i++)
                {
                    if (typeList[i] > -1)
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Brushing needs a chosen shape, an unbaked pot and a finished forming animation.
        /// </summary>
        public bool CanBrush
        {
            get
            {
                if (IsInClayState || baked || IsChangingShape)
                    return false;

                return true;
            }
        }

        public override DRATEREX.Town.Core.SaveData GetSaveData()
        {
            // Wraps the base item data in a pot-specific record carrying the four pot fields.
            var data = new DesertPotteryPotSaveData(base.GetSaveData() as Core.ItemSaveData);
            data.baked = this.baked;
            data.broken = this.broken;
            data.typeList = this.typeList;
            data.colorList = this.colorList;
            return data;
        }

        public override void ApplySaveData(DRATEREX.Town.Core.SaveData data)
        {
            base.ApplySaveData(data);

            // The cast assumes the data was produced by GetSaveData above; a different SaveData
            // type would throw here.
            var itemData = (DesertPotteryPotSaveData)data;
            this.baked = itemData.baked;
            this.broken = itemData.broken;
            this.typeList = itemData.typeList;
            this.colorList = itemData.colorList;

            // Refreshes the graphics and colliders so the loaded state is visible right away.
            UpdateVisual();
        }

        public void OnHit()
        {
            // Only a baked, shaped pot that is still whole can break; later hits do nothing.
            if (baked && !broken && !IsInClayState)
            {
                broken = true;
                UpdateVisual();

                PlaySound("Desert_Pot_Break");
            }
        }

        protected override void OnItemTap()
        {
            // A tap on a wrapped pot only unwraps it; only a tap on an unwrapped pot counts as a
            // hit.
            if (IsWrapped())
            {
                effectManager.UnWrapItem(false);
                ItemSoundManager.Instance.PlayGeneralWrapping(transform);
            }
            else
            {
                OnHit();
            }
        }

        public bool ChangeShape()
        {
            if (CanChangeShape)
            {
                // Rerolls until the result differs from the current shape. For example, with three
                // shapes and the current shape 1, it keeps drawing until it gets 0 or 2; from clay
                // (-1), the first draw is always taken.
                int newState = Random.Range(0, svgDataList.Count);
                while (newState == typeList[0])
                {
                    newState = Random.Range(0, svgDataList.Count);
                }

                typeList[0] = newState;

                // Passing true plays the forming animation instead of showing the finished base
                // graphic at once.
                UpdateVisual(true);

                return true;
            }
            return false;
        }

        public void BrushPot(int colorIndex)
        {
            // Repeating the same color is ignored, so the splash sound plays only on a real
            // change.
            if (CanBrush && colorList[0] != colorIndex)
            {
                colorList[0] = colorIndex;
                UpdateVisual();

                PlaySound("Desert_Pot_Splash");
            }
        }

        public void BrushPaint(int colorIndex)
        {
            if (CanBrush)
            {
                bool address = false;
                // Fills the first band whose color is still 0, scanning top, middle, bottom, and
                // gives it a random print type from 0 to 2.
                for (int i = 1; i < 4; i++)
                {
                    if (colorList[i] == 0)
                    {
                        typeList[i] = Random.Range(0, 3);
                        colorList[i] = colorIndex;
                        address = true;
                        break;
                    }
                }

                // When all three bands are painted, a random band from 1 to 3 is overwritten,
                // because the integer Random.Range excludes its upper bound.
                if (!address)
                {
                    int i = Random.Range(1, 4);
                    typeList[i] = Random.Range(0, 3);
                    colorList[i] = colorIndex;
                }

                UpdateVisual();

                PlaySound("Desert_Pot_Paint");
            }
        }

        public void Bake()
        {
            // Sets the flag without checking the current state; UpdateVisual then switches to the
            // baked graphic lists.
            baked = true;

            PlaySound("Desert_Pot_Bake");
            UpdateVisual();
        }

        /// <summary>
        /// Creates fresh lists instead of editing the old ones, so every field goes back to the
        /// inspector defaults of unshaped, uncolored clay.
        /// </summary>
        public void Revert()
        {
            baked = false;
            broken = false;
            typeList = new List<int>() { -1, -1, -1, -1 };
            colorList = new List<int>() { 0, 0, 0, 0 };

            UpdateVisual();
        }

        private void OnValidate()
        {
            // Refreshes the pot in the editor whenever inspector values change.
            UpdateVisual();
        }

        private void UpdateVisual(bool withAnimation = false)
        {
            int i;

            // Clay state: a mud graphic is picked at random and all three print renderers are
            // cleared.
            if (typeList[0] == -1)
            {
                if (baked)
                {
                    for(i = 0; i < mudSVGList.Count; i++)
                    {
                        if(renderList[0].vectorGraphics == mudSVGList[i])
                        {
                            // A baked lump is tinted a fired-clay brown.
                            renderList[0].color = new Color32(183, 115, 79, 255);
                            break;
                        }
                    }
                }
                else
                {
                    renderList[0].color = Color.white;
                    renderList[0].vectorGraphics = mudSVGList[Random.Range(0, mudSVGList.Count)];
                }
                

                renderList[0].vectorGraphics = mudSVGList[Random.Range(0, mudSVGList.Count)];

                for (i = 1; i < 4; i++)
                {
                    renderList[i].vectorGraphics = null;
                }
            }
            else
            {
                // A shaped pot reads all its graphics from the data entry chosen by typeList[0].
                curSVGData = svgDataList[typeList[0]];

                if (broken)
                {
                    // A broken pot shows a random shard graphic matching its base color and no
                    // prints.
                    var colorList = curSVGData.brokenSVGList[this.colorList[0]].colorList;
                    renderList[0].vectorGraphics = colorList[Random.Range(0, colorList.Count)];
                    for (i = 1; i < 4; i++)
                    {
                        renderList[i].vectorGraphics = null;
                    }
                }
                else
                {
                    if (withAnimation)
                    {
                        // Shows the first forming frame at once and hands the full sequence to the
                        // animator; IsChangingShape stays true until it stops.
                        renderList[0].vectorGraphics = curSVGData.creatingSVGList[0];
                        creatingAnimator.Frames = curSVGData.creatingSVGList.ToArray();
                        creatingAnimator.Restart();

                        PlaySound("Desert_Clay_Transform");
                    }
                    else
                    {
                        // Baked and unbaked pots use parallel graphic lists, each indexed by the
                        // base color.
                        var basicColorList = baked ? curSVGData.bakedBasicColorList : curSVGData.basicColorList;
                        renderList[0].vectorGraphics = basicColorList[colorList[0]];
                    }

                    // Each band reads its own print table, baked or not, and a type of -1 clears
                    // that band.
                    var topPrintList = baked ? curSVGData.bakedTopPrint : curSVGData.topPrint;
                    UpdatePrint(renderList[1], topPrintList, typeList[1], colorList[1]);

                    var midPrintList = baked ? curSVGData.bakedMiddlePrint : curSVGData.middlePrint;
                    UpdatePrint(renderList[2], midPrintList, typeList[2], colorList[2]);

                    var bottomPrintList = baked ? curSVGData.bakedBottomPrint : curSVGData.bottomPrint;
                    UpdatePrint(renderList[3], bottomPrintList, typeList[3], colorList[3]);
                }                
            }

            // All layout follows the base graphic's bounds. For a 2 x 3 graphic the pivot sits at
            // y = 3, the drag collider spans y from 0 to 3, and the checking collider is 2.4 x 3.6
            // centered at -1.2, so it spans -3.0 to 0.6.
            Vector2 svgSize = renderList[0].vectorGraphics.bounds.size;
            pivot.localPosition = new Vector3(0, svgSize.y, 0);
            dragCollider.size = svgSize;
            dragCollider.offset = new Vector2(0, svgSize.y / 2);
            checkingCollider.size = svgSize * 1.2f;
            checkingCollider.offset = new Vector3(0, -svgSize.y / 2.5f, 0);
        }

        private void UpdatePrint(SVGRenderer render, printData printData, int type, int color)
        {
            if (type == -1)
            {
                render.vectorGraphics = null;
            }
            else
            {
                // The print type picks the print variant, and the color then picks that variant's
                // colored graphic.
                render.vectorGraphics = printData.typeList[type].colorList[color];
            }
        }

        private void PlaySound(string soundName)
        {
            // Plays the named sound at the pot's position through the shared item sound manager.
            ItemSoundManager.Instance.PlayCustomItemSound(soundName, this.transform, true);
        }
    }
}
