/*
 * Replaces an SVG renderer's graphic with the asset configured for the current town season when
 * the component is initialized. The first list entry whose season matches wins, and if no entry
 * matches, the renderer keeps its existing graphic.
 */
using System.Collections.Generic;
using UnityEngine;
using SVGImporter;

namespace DRATEREX.Town.Core {
    public class RemoteSettingsChangeItemVisual : MonoBehaviour, IInitializeable
    {
        [System.Serializable]
        public class SeasonalVisualData
        {
            public TownSeason season;
            public SVGImporter.SVGAsset svgAsset;
        }

        [SerializeField]
        private SVGRenderer targetRenderer;

        [SerializeField]
        private List<SeasonalVisualData> seasonalVisuals;


        public void Initialize()
        {
            var currentSeason = LinkerGameGlobalManager.CurrentSeason;

            SetSeasonalVisual(currentSeason);
        }
        private void SetSeasonalVisual(TownSeason season)
        {
            SVGAsset svgAsset = null;

            foreach (var svgVisual in seasonalVisuals)
            {
                if (svgVisual.season == season)
                {
                    svgAsset = svgVisual.svgAsset;
                    break;
                }
            }

            // A matching entry with no asset also leaves the current graphic unchanged.
            if (svgAsset != null)
            {
                targetRenderer.vectorGraphics = svgAsset;
            }
        }
    }
}
