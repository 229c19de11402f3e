// Billing stand-in (Dordevel.Purchasing): a shop that lists the game's products, whose purchases
// always stay unpaid. OnBuyedAction never fires from it.
using System;
using UnityEngine;

namespace Dordevel.Purchasing
{
    public class PurchaseInfo
    {
        public string Id { get; }
        public PurchaseInfo(string id) { Id = id; }
    }

    public class Purchaser
    {
        public static Purchaser Instance { get; } = new Purchaser();

#pragma warning disable CS0067 // a real store raises it once a payment is made; this one never is
        public event Action<PurchaseInfo> OnBuyedAction;
#pragma warning restore CS0067

        public bool IsShopAvailable() => true;
        public PurchaseInfo[] GetPurchasesInfo() => new[] { new PurchaseInfo("no_ads") };
        public void BuyProductWithId(string productId) => Debug.Log($"Billing: purchase of '{productId}' was not paid");
    }
}
