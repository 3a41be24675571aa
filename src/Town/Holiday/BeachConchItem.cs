/*
 * Dims a conch's sea layer while the conch rests over sea water. The layer is set to opaque white
 * on initialize and on each drag start; after a drop, after any toggle and 0.2 seconds after
 * initialize, the conch raycasts just below itself and switches to the translucent colour when a
 * qualifying area is named SeaWaterArea or OtherSeaWaterArea.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using SVGImporter;

namespace DRATEREX.Town.Holiday
{

public class BeachConchItem : ItemDraggable
{
    [SerializeField] private SVGRenderer seaSVG;

    private Color underWater = Color.white;
    /// <summary>
    /// White at 40% alpha, used while the conch sits in sea water.
    /// </summary>
    private Color outWater = new Color(1f, 1f, 1f, 0.4f);

    public override void Initialize()
    {
    	base.Initialize();
    	seaSVG.color = underWater;
    	// The first area check runs through Unity's string-based Invoke, so renaming
    	// CheckHooverArea also needs this string changed.
    	Invoke("CheckHooverArea", 0.2f);
    }

    protected override void HandleOnDragStartSpecificActions()
    {
        base.HandleOnDragStartSpecificActions();

       	seaSVG.color = underWater;
    }

    protected override void HandleOnDragEndSpecificActions()
    {
        base.HandleOnDragEndSpecificActions();

        CheckHooverArea();
    }

	public override void ToggleObject(ObjectState state, bool withChildren = true)
    {
        base.ToggleObject(state, withChildren);

        CheckHooverArea();
	}

    public void CheckWaterArea(ActionArea area)
    {
    	// Only ever sets the translucent colour; the opaque colour comes back on the next drag
    	// start.
    	if(!IsWrapped())
	    	if (area.name.Equals("SeaWaterArea") || area.name.Equals("OtherSeaWaterArea"))
	    		seaSVG.color = outWater;
    }

    private void CheckHooverArea()
    {
        // Returns early while the sea layer object is inactive.
        if (!seaSVG.gameObject.activeSelf)
        {
            return;
        }
        List<ActionArea> areaList;
        // Samples 0.1 units below the raycast transform.
        Vector2 pos = raycastTransform.position + Vector3.down * 0.1f;
        if (SortedRaycaster.RaycastForwardUnsorted<ActionArea>(pos, (int)raycastMask, out areaList))
        {
            foreach (ActionArea overlappedArea in areaList)
            {
                // Areas are skipped when they are the conch's own slot, a child of the conch, or
                // refuse to be triggered by it; every remaining area is checked by name.
                if (IsOwnSlot(overlappedArea))
                {
                    continue;
                }

                if (IsParentOf(overlappedArea.transform))
                {
                    continue;
                }

                if (!overlappedArea.CanItemTriggerHooverArea(this))
                {
                    continue;
                }

               	CheckWaterArea(overlappedArea);
            }
        }
    }
}

}
