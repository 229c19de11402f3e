/*
 * A static purchase entry point: Init subscribes OnBuyed to the purchaser once, Buy requests a
 * product by id, and OnBuyed reacts to finished purchases. A no_ads purchase sets and saves the
 * no_ads flag and refreshes any RightBar in the scene; the purchase popup opens only in
 * Menu_scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Dordevel;
using Dordevel.Purchasing;
using Dordevel.UI;

namespace Hangar.Purchases
{
	public class PurchasesManager : MonoBehaviour
	{
		private static PurchasesManager instance;
		private static bool initialized = false;

		public static void Init()
		{
			// The flag keeps repeated Init calls from adding OnBuyed to the purchaser more than
			// once.
			if (!initialized)
			{
				Purchaser.Instance.OnBuyedAction += OnBuyed;
				initialized = true;
			}
		}

		public static void Buy(PurchaseInfo purchaseInfo)
		{
			Purchaser.Instance.BuyProductWithId(purchaseInfo.Id);
		}

		public static void Buy(string purchaseId)
		{
			Purchaser.Instance.BuyProductWithId(purchaseId);
		}

		public static void OnBuyed(PurchaseInfo purchaseInfo)
		{
			bool bypass = false;
			if (purchaseInfo.Id.Equals("no_ads"))
			{
				// The flag is read before it is set, so a no_ads purchase arriving while the flag
				// is already 1 skips the popup.
				bypass = SavePrefs.GetInt("no_ads", 0) == 1;
				Amplitude.Instance.logEvent("purchase", new Dictionary<string, object> { { "no_ads", "bought" } });
				SavePrefs.SetInt("no_ads", 1);
				SavePrefs.Save();
				RightBar rightBar = FindObjectOfType<RightBar>();
				if (rightBar != null)
					rightBar.Refresh();
			}

			if (!bypass)
			{
				if (SceneManager.GetActiveScene().name.Equals("Menu_scene"))
					ScreenController.Show<Purchases.PurchasePopup>(new object[] { purchaseInfo });
			}
		}
	}
}
