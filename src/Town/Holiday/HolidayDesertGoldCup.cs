using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Holiday
{
	/// <summary>
	/// Cup whose second renderer follows the drink. It takes the fill colour on Fill and turns
	/// white after Consume, but only when the base call succeeds.
	/// </summary>
	public class HolidayDesertGoldCup : ItemDrinkable
	{
		[SerializeField]
		protected SVGRenderer otherSVG;

        public override bool Consume()
        {
            bool val = base.Consume();

            if(val)
            {
                otherSVG.color = Color.white;
            }

            return val;
        }

		public override bool Fill(Color c, bool playSound = true)
		{
            bool val = base.Fill(c, playSound);

			if(val)					
			{
				otherSVG.color = c;
			}

			return val;
		}
	}
}
