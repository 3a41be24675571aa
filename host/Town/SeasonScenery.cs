// Host: Street1's seasonal scenery, as the area's scene holds it: the season decorations
// (RemoteSettingsChangeSceneDecoration: pumpkins at Halloween, lanterns at Chinese New Year) and the shop
// sign whose art follows the season (RemoteSettingsChangeItemVisual). Both read LinkerGameGlobalManager's
// season when the area's LocalSceneManager initializes.
using System.Collections.Generic;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;

namespace TownHost.Town
{
    public static class SeasonScenery
    {
        /// <summary>Where the decorations and the sign sit (world, on the wall left of the start view).</summary>
        public static readonly Vector3 PumpkinsPosition = new Vector3(-6f, 3.5f, 0f);
        public static readonly Vector3 LanternsPosition = new Vector3(-4f, 3.5f, 0f);
        public static readonly Vector3 ShopSignPosition = new Vector3(-5f, 4.5f, 0f);

        public static void Build(GameObject root, LocalSceneManager manager)
        {
            GameObject decorations = root.Child("SeasonDecorations");
            GameObject pumpkins = decorations.Child("Pumpkins", PumpkinsPosition);
            pumpkins.AddComponent<SpriteRenderer>();
            GameObject lanterns = decorations.Child("Lanterns", LanternsPosition);
            lanterns.AddComponent<SpriteRenderer>();
            RemoteSettingsChangeSceneDecoration decoration = TownEditor.Serialize(decorations.AddComponent<RemoteSettingsChangeSceneDecoration>())
                .Set("dataList", new List<RemoteSettingsChangeSceneDecoration.SeasonDecorationData>
                {
                    new RemoteSettingsChangeSceneDecoration.SeasonDecorationData { season = TownSeason.Halloween, decoratioinList = new List<GameObject> { pumpkins } },
                    new RemoteSettingsChangeSceneDecoration.SeasonDecorationData { season = TownSeason.ChineseNew, decoratioinList = new List<GameObject> { lanterns } },
                });

            GameObject sign = root.Child("ShopSign", ShopSignPosition);
            SVGRenderer signArt = sign.AddComponent<SVGRenderer>();
            signArt.vectorGraphics = SVGAsset.CreatePlaceholder("ShopSign");
            RemoteSettingsChangeItemVisual signVisual = sign.AddComponent<RemoteSettingsChangeItemVisual>()
                .Set("targetRenderer", signArt)
                .Set("seasonalVisuals", new List<RemoteSettingsChangeItemVisual.SeasonalVisualData>
                {
                    new RemoteSettingsChangeItemVisual.SeasonalVisualData { season = TownSeason.Halloween, svgAsset = SVGAsset.CreatePlaceholder("ShopSignHalloween") },
                    new RemoteSettingsChangeItemVisual.SeasonalVisualData { season = TownSeason.ChineseNew, svgAsset = SVGAsset.CreatePlaceholder("ShopSignChineseNew") },
                });

            ((List<ObjectInitializer>)manager.Get("childInitializers")).Add(decoration);
            ((List<Component>)manager.Get("initializeableComponents")).Add(signVisual);
        }
    }
}
