using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Pets
{
	/// <summary>
	/// A castle guard that steps to its salute position when an animal sits on the throne and
	/// steps back to its post when the animal leaves.
	/// </summary>
	public class FairytaleRideGuard : MonoBehaviour
	{
		[SerializeField]
		private Transform guardBody;

		[SerializeField]
		private Transform movePosition;

		[SerializeField]
		private float moveTime = 0.5f;

		private Vector3 backLocalPosition;

		private void Awake()
		{
			if (this.guardBody == null)
			{
				this.guardBody = this.transform;
			}
			this.backLocalPosition = this.guardBody.localPosition;
		}

		/// <summary>
		/// Moves the guard to the move position, at once when immediately is true.
		/// </summary>
		public void GuardMove(bool immediately)
		{
			MoveTo(this.guardBody.parent != null ? this.guardBody.parent.InverseTransformPoint(this.movePosition.position) : this.movePosition.position, immediately);
		}

		/// <summary>
		/// Moves the guard back to where it stood at start, at once when immediately is true.
		/// </summary>
		public void GuardBack(bool immediately)
		{
			MoveTo(this.backLocalPosition, immediately);
		}

		private void MoveTo(Vector3 localPosition, bool immediately)
		{
			this.guardBody.DOKill();
			if (immediately)
			{
				this.guardBody.localPosition = localPosition;
			}
			else
			{
				this.guardBody.DOLocalMove(localPosition, this.moveTime).SetEase(Ease.OutQuad);
			}
		}
	}
}
