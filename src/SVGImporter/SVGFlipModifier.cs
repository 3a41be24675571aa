/*
 * Mirrors SVG geometry horizontally just before rendering by negating the x coordinate of the
 * vertices in each layer's shapes, then raises manualUpdate. Disabling the component lowers that
 * flag before the base class handles the disable.
 */
using UnityEngine;

namespace SVGImporter
{
	[ExecuteInEditMode]
	[RequireComponent (typeof (ISVGRenderer))]
	[AddComponentMenu ("Rendering/SVG Modifiers/Flip Modifier", 22)]
	public class SVGFlipModifier : SVGModifier
	{
		protected override void OnDisable ()
		{
			this.manualUpdate = false;
			base.OnDisable ();
		}

		protected override void PrepareForRendering (SVGLayer[] layers, SVGAsset svgAsset, bool force)
		{
			if (layers == null)
			{
				return;
			}
			int layerCount = layers.Length;
			for (int i = 0; i < layerCount; i++)
			{
				if (layers [i].shapes == null)
				{
					continue;
				}
				int shapeCount = layers [i].shapes.Length;
				for (int j = 0; j < shapeCount; j++)
				{
					int vertexCount = layers [i].shapes [j].vertexCount;
					// Only the first vertexCount vertices of a shape are touched, so (3, 2)
					// becomes (-3, 2); layers whose shapes array is null are skipped.
					for (int k = 0; k < vertexCount; k++)
					{
						Vector2 vector = layers [i].shapes [j].vertices [k];
						layers [i].shapes [j].vertices [k] = new Vector2 (-vector.x, vector.y);
					}
				}
			}
			this.manualUpdate = true;
		}
	}
}
