/*
 * Handles an attach area for first-aid tools that refuses wrapped items and a second injector or a
 * second bandage patch. A tool is moved to attachPoint, shifted by its own treatment offset. It is
 * parented under attachPoint when isSlot is set, and under this area otherwise. Tweened placement
 * registers one sequence per item, while untweened placement sets the local position and calls
 * OnItemPositioned at once. A positioned injector gets a piston tap, and a tool that becomes
 * wrapped is interrupted and detached.
 */
using DG.Tweening;
using DRATEREX.Town.Pets;
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class ActionAreaForTreatment : ActionAreaAttach
	{
		[SerializeField]
		private bool isAcceptInjector;
		[SerializeField]
		private bool isSlot;
		[SerializeField]
		private Transform attachPoint;
		[SerializeField]
		private ItemDraggable parent;

		public bool IsAcceptInjector => isAcceptInjector;
		public bool IsSlot => isSlot;
		public Transform AttachPoint => attachPoint;
		public ItemDraggable Parent => parent;

		public override void Initialize()
		{
			base.Initialize();
			// Smooth transitions are forced on here, whatever the inspector value.
			isItemTransitionSmooth = true;
		}

		public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
		{
			if (item.IsWrapped())
			{
				return false;
			}

			if (item is FirstAidCenterInjector)
			{
				// Duplicates are checked by type only, so one injector and one bandage patch may
				// be held together.
				foreach (SaveableObject possessed in possessedObjects)
				{
					if (possessed is FirstAidCenterInjector) return false;
				}
			}
			if (item is FirstAidCenterBandagePatch)
			{
				foreach (SaveableObject possessed in possessedObjects)
				{
					if (possessed is FirstAidCenterBandagePatch) return false;
				}
			}
			return base.CanItemTriggerArea(item, ignoreActiveStatus);
		}

		protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
		{
			Transform transform = itemDraggable.transform;
			transform.parent = IsSlot ? attachPoint : this.transform;

			transform.localPosition = transform.localPosition.CopyChangeZ(0);
			transform.eulerAngles = Vector3.zero;

			Vector2 targetPosition = attachPoint.position;
			// Every item positioned here must be a FirstAidCenterTreatTool, because the cast
			// result is used directly.
			targetPosition = (Vector2)(itemDraggable as FirstAidCenterTreatTool).GetTreatOffset(targetPosition);
			if (useTween)
			{
				StartPositionItemSequence(itemDraggable, targetPosition);
			}
			else
			{
				// Quite complicated here. tapjoy transform.localPosition should be 0 to inside slot, 
				// but we can only get world position here directly to calculate targetPosition straight away, 
				// so we have to transform world position into  tapjoy local position here, and save it as old local position, 
				// make sure the first time without tween to position is the same with teh last time one	
				transform.localPosition = transform.parent.InverseTransformPoint(targetPosition);
				// The converted point can carry a z value, so z is zeroed after the conversion.
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
				transform.localScale = Vector3.one;
				OnItemPositioned(itemDraggable);
			}

			// Both paths sort with the world-space target position.
			SortInArea(itemDraggable, targetPosition);
		}


		protected override void StartPositionItemSequence(ItemDraggable itemDraggable, Vector2 targetPosition)
		{
			// Only one sequence may run per item. A second start is logged and ignored.
			if (itemDraggableSequences.ContainsKey(itemDraggable))
			{
				Debug.LogError(string.Format("ActionArea: item {0} is trying to start position tween, while it's already in tweening!", itemDraggable.gameObject.name));
				return;
			}
			Sequence moveSequence = null;

			var draggableTransform = itemDraggable.transform;

			Vector2 oldLocalPosition = draggableTransform.localPosition;
			// The target is converted into the parent's local space, because DoMoveSequence takes
			// a local target.
			Vector2 newLocalPosition = draggableTransform.parent.InverseTransformPoint(targetPosition);

			moveSequence = DoMoveSequence(itemDraggable, newLocalPosition);



			Sequence itemSequence = DOTween.Sequence()
				.Join(moveSequence);

			// Storing the sequence is what makes the check above reject a second start for this
			// item.
			itemDraggableSequences.Add(itemDraggable, itemSequence);
		}

		protected override void OnItemPositioned(ItemDraggable itemDraggable)
		{
			base.OnItemPositioned(itemDraggable);

			if (itemDraggable is FirstAidCenterInjector)
			{
				(itemDraggable as FirstAidCenterInjector).OnPistonTap();
			}
		}

		protected override void OnItemWrapped(ItemDraggable item, bool wrapped, bool fromSaveData)
		{
			if (wrapped)
			{
				InterruptAction(item);
				item.TryToAttach(null);
				// The scale is reset after detaching, so the tool leaves the area at unit scale.
				item.transform.localScale = Vector3.one;
			}
		}
	}
}
