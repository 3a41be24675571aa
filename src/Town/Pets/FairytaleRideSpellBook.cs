using UnityEngine;
using ZenvoRix;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
	/// <summary>
	/// The spell book on its stand: each touch-and-release opens or closes it. Listeners such as the
	/// cauldron and the flying book hear every change through OnBookStateChange.
	/// </summary>
	public class FairytaleRideSpellBook : SaveableObjectStatic
	{
		/// <summary>
		/// Raised with true when the book opens and false when it closes.
		/// </summary>
		public OnChange OnBookStateChange
		{
			get
			{
				return onBookStateChange;
			}
		}

		[SerializeField]
		private DPRaycastReceiver touchEvent;

		[SerializeField]
		private GameObject openBook;

		[SerializeField]
		private GameObject closedBook;

		[SerializeField]
		private string toggleSound = "Item_Sound";

		[SerializeField]
		private OnChange onBookStateChange = new OnChange();

		[SerializeField]
		private bool isOpen;

		public override void Initialize()
		{
			base.Initialize();
			UpdateVisual();
			if (Application.isPlaying)
			{
				this.touchEvent.OnTouchAndRelease += OnTouchAndRelease;
			}
		}

		private void OnDestroy()
		{
			if (this.touchEvent != null)
			{
				this.touchEvent.OnTouchAndRelease -= OnTouchAndRelease;
			}
		}

		private void OnTouchAndRelease(DPRaycastHit touch)
		{
			SetOpen(!this.isOpen);
		}

		/// <summary>
		/// Opens or closes the book; nothing happens if it is already in that state.
		/// </summary>
		public void SetOpen(bool open)
		{
			if (this.isOpen == open)
			{
				return;
			}
			this.isOpen = open;
			UpdateVisual();
			if (!string.IsNullOrEmpty(this.toggleSound))
			{
				LocalSceneManager.Instance.SoundPlayer.Play(this.toggleSound, this.transform);
			}
			this.onBookStateChange.Invoke(this.isOpen);
		}

		private void UpdateVisual()
		{
			if (this.openBook != null)
			{
				this.openBook.SetActive(this.isOpen);
			}
			if (this.closedBook != null)
			{
				this.closedBook.SetActive(!this.isOpen);
			}
		}
	}
}
