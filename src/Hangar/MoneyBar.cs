using Dordevel.UI;
using UnityEngine;

namespace Hangar
{
	public class MoneyBar : AbstractPanel
	{
		[SerializeField] private Transform moneyPlus;
		[SerializeField] private Transform premiumPlus;

		/// <summary>
		/// These handlers only log the click and open no shop.
		/// </summary>
		public void BuyMoney()
		{
			Amplitude.Instance.logEvent("money_shop_click");
		}

		public void BuyPremiumMoney()
		{
			Amplitude.Instance.logEvent("crystal_shop_click");
		}
	}
}
