/*
 * A tube item whose SortingGroup is disabled while attached to a ToyStoreTubeAttachPoint and
 * enabled on any other area. The group is fetched in Initialize, which must run before any attach.
 */
using DRATEREX.Town.Core;
using UnityEngine;
using UnityEngine.Rendering;

namespace DRATEREX.Town.Mall
{
public class ToyStoreTubeItem : ItemDraggable
{
	private SortingGroup group;

	public override void Initialize()
	{
		base.Initialize();

		group = GetComponent<SortingGroup>();
	}

	public override void OnAttachedToArea(ActionArea area)
	{
		base.OnAttachedToArea(area);

		if(area is ToyStoreTubeAttachPoint)
		{
			ToggleSortingGroup(false);
		}
		else
		{
			ToggleSortingGroup(true);
		}
	}

	private void ToggleSortingGroup(bool enable)
	{
		group.enabled = enable;
	}
}
}
