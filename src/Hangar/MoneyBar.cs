/*
 * A top bar that shows both currencies, read from PlayerInfo.Money each frame; the buy buttons
 * only log their clicks to Amplitude.
 */
using Dordevel.UI;
using UnityEngine;

namespace Hangar
{
	public class MoneyBar : AbstractPanel
	{
		[SerializeField] private Transform moneyPlus;
		[SerializeField] private Transform premiumPlus;
		[SerializeField] private UIMoney money;
		[SerializeField] private UIMoney premiumMoney;

		/// <summary>
		/// The wallet follows every payment and reward while the bar is shown.
		/// </summary>
		private void Update()
		{
			// SetMoney receives both the currency kind and its current amount.
			money.SetMoney(PlayerInfo.Money.Param.Money, PlayerInfo.Money.Get(PlayerInfo.Money.Param.Money));
			premiumMoney.SetMoney(PlayerInfo.Money.Param.PremiumMoney, PlayerInfo.Money.Get(PlayerInfo.Money.Param.PremiumMoney));
		}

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
