/*
 * A slot that checks each positioned jigsaw piece. When the piece's index matches the slot's, it
 * deactivates the piece, marks it placed, plays the insert sound and passes the index to
 * OnCompleteGroup.
 */
using DRATEREX.Town.Core;
using UnityEngine.Events;

namespace DRATEREX.Town.Mall
{
	internal class PlayGroundJigsawAreaSlot : ActionAreaAttachSlot
	{
		[UnityEngine.SerializeField]
		private int jigsawIndex;

		[UnityEngine.HideInInspector]
		public UnityAction<int> OnCompleteGroup;

		private MallPlayGroundJigsawItem jigsawItem;

		protected override void OnItemPositioned(ItemDraggable itemDraggable)
		{
			base.OnItemPositioned(itemDraggable);

			// The last positioned jigsaw piece is kept for RestJigsawItem whether it matches or
			// not; any other item sets this to null.
			jigsawItem = itemDraggable as MallPlayGroundJigsawItem;
			if(jigsawItem != null && jigsawItem.JigsawIndex == this.jigsawIndex)
			{
				itemDraggable.ToggleObject(ObjectState.InActive, true);
				jigsawItem.SetRightPositionState(true);

				LocalSceneManager.Instance.SoundPlayer.Play("Playground_Puzzle_Insert", transform);
				
				if(OnCompleteGroup != null)
					OnCompleteGroup(jigsawIndex);
				
			}
		}

		public void RestJigsawItem(int index)
		{
			if(jigsawItem == null)
				return;
			InterruptAction(jigsawItem);
			// The int is cast directly to JigsawTypeEnum.
			jigsawItem.RestJigsawItem((JigsawTypeEnum)index);
		}
	}
}
