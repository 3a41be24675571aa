/*
 * Swaps a money item's coin picture between a lying and a standing SVG asset. The lying asset
 * shows after initialization and again at drag end. The standing asset shows while a drag is in
 * progress.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using SVGImporter;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideGoldCoinItem : ItemGeneralMoney
    {
        [SerializeField] private SVGRenderer coinSVG;
        [SerializeField] private SVGAsset lieCoinSVG;
        [SerializeField] private SVGAsset standCoinSVG;

        public override void Initialize()
        {
            base.Initialize();
            coinSVG.vectorGraphics = lieCoinSVG;
        }

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            coinSVG.vectorGraphics = standCoinSVG;
        }
        
        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();
            coinSVG.vectorGraphics = lieCoinSVG;
        }
    }
}
