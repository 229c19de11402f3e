/*
 * Shows a money reward: the icon comes from the currency type of the reward's price, and the text
 * is the raw amount.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hangar.LevelRewards
{
	public class RewardFieldMoney : RewardField
	{
		[SerializeField] private Image icon;
		[SerializeField] private Text value;

		protected override void Refresh(Data.LevelReward reward)
		{
			var price = reward.Price;
			icon.sprite = PlayerInfo.MoneyIconList.GetIcon(price.Type);
			value.text = price.Value.ToString();
		}
	}
}
