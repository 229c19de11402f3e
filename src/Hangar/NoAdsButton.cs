/*
 * Shows the no-ads button only when the shop is available, the no_ads flag is not set and the
 * store lists a product with id no_ads. Buy passes the product found there to PurchasesManager.
 */
using Data;
using Hangar.Purchases;
using UnityEngine;
using Dordevel;
using Dordevel.Purchasing;

namespace Hangar
{
	public class NoAdsButton : MonoBehaviour
	{
		private PurchaseInfo noAdsPurchase;

		void Start()
		{
			if (!Purchaser.Instance.IsShopAvailable() || SavePrefs.Get("no_ads", 0) == 1 || !GetPurchase())
				gameObject.SetActive(false);
		}

		public void Buy()
		{
			if (noAdsPurchase == null)
				return;

			PurchasesManager.Buy(noAdsPurchase);
		}

		private bool GetPurchase()
		{
			var info = Purchaser.Instance.GetPurchasesInfo();
			for (int i = 0; i < info.Length; i++)
			{
				if (info[i].Id.Equals("no_ads"))
				{
					noAdsPurchase = info[i];
					return true;
				}
			}

			return false;
		}
	}
}
