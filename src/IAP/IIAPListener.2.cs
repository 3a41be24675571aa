/*
 * Notifications sent out by the IAP module: setup done, store opened or closed, one item bought,
 * or a list of IDs restored.
 */
using System.Collections.Generic;
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP
{
	public interface IIAPListener
	{
		void DoSetupCompleted();

		void DoToggleStoreUI (bool isOpen);

		void DoItemBought (string id);

		void DoItemsRestored (List<string> ids);
	}
}
