/*
 * Serializable data tables of SVG assets for pottery pots, editable in the Unity inspector. Basic
 * colours and top, middle and bottom prints each come in plain and baked sets. A print's asset is
 * found by type (printData.typeList) and then by colour (printColor.colorList). There are also
 * lists for the making stages and broken pieces.
 */
using System.Collections.Generic;
using SVGImporter;

namespace DRATEREX.Town.Holiday
{
    [System.Serializable]
    public class HolidayDesertPotteryPotSVGData
    {
		public List<SVGAsset> basicColorList;
        public printData topPrint;
        public printData middlePrint;
        public printData bottomPrint;

		public List<SVGAsset> bakedBasicColorList;
        public printData bakedTopPrint;
        public printData bakedMiddlePrint;
        public printData bakedBottomPrint;

        public List<SVGAsset> creatingSVGList;
        
        /// <summary>
        /// Broken pieces use the same per-entry colour list layout as print types.
        /// </summary>
        public List<printColor> brokenSVGList;
    }

    [System.Serializable]
    public class printColor
    {
        public List<SVGAsset> colorList;
    }

    [System.Serializable]
    public class printData
    {
        public List<printColor> typeList;
    }
}
