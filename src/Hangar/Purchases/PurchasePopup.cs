/*
 * A popup shown after a purchase; it casts its first argument to PurchaseInfo before opening like
 * a plain popup.
 */
using UnityEngine;
using Dordevel.Purchasing;
using Dordevel.UI;

namespace Hangar.Purchases
{
	public class PurchasePopup : AbstractPopup
	{
		public override void Show(object[] args = null)
		{
			if (args != null && args.Length > 0)
			{
				PurchaseInfo purchaseInfo = (PurchaseInfo)args[0];
			}

			base.Show(args);
		}
	}
}
