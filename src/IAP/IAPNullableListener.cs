using System.Collections.Generic;

namespace DRATEREX.IAP
{
	// Use this listener to check if an implementer of IIAPListener has been assigned.
	// If there's no listener the call will fail silently
   public class IAPNullableListener : IIAPListener
	{
		/// <summary>
		/// The setter is public and the getter private, so the listener can be replaced at any time
		/// but never read back by outside code.
		/// </summary>
		public IIAPListener Listener { private get; set; }

		public void DoSetupCompleted()
		{
			if (Listener != null)
			{
				Listener.DoSetupCompleted();
			}
		}

		public void DoToggleStoreUI(bool isOpen)
		{
			if (Listener != null)
			{
				Listener.DoToggleStoreUI(isOpen);
			}
		}

		public void DoItemBought(string id)
		{
			if (Listener != null)
			{
				Listener.DoItemBought(id);
			}
		}

		public void DoItemsRestored(List<string> ids)
		{
			if (Listener != null)
			{
				Listener.DoItemsRestored(ids);
			}
		}
	}
}
