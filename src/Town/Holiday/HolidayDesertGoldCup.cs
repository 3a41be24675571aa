/*
 * Mirrors the cup's drink colour onto a second SVG renderer. A successful Fill tints it with the
 * drink colour and a successful Consume resets it to white. A failed call leaves it unchanged.
 */
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Holiday
{
	public class HolidayDesertGoldCup : ItemDrinkable
	{
		[SerializeField]
		protected SVGRenderer otherSVG;

        public override bool Consume()
        {
            bool consumed = base.Consume();

            if(consumed)
            {
                otherSVG.color = Color.white;
            }

            return consumed;
        }

		public override bool Fill(Color c, bool playSound = true)
		{
            bool filled = base.Fill(c, playSound);

			if(filled)					
			{
				otherSVG.color = c;
			}

			return filled;
		}
	}
}
