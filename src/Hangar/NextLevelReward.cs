/*
 * Previews the reward for the next player level as an icon on a colored background, and hides
 * itself when that level has no reward.
 */
using UnityEngine;
using UnityEngine.UI;
using Data;

namespace Hangar
{
	public class NextLevelReward : MonoBehaviour
	{
		[SerializeField] private Image icon;
		[SerializeField] private Image background;

		[SerializeField] private Color backBaseColor;
		[SerializeField] private Color backCaseColor;

		public void Show()
		{
			var reward = PlayerLevelsList.GetReward(PlayerInfo.PlayerLevel.Level + 1);

			if (reward == null)
			{
				gameObject.SetActive(false);
				return;
			}

			gameObject.SetActive(true);

			// Each reward type takes its icon from its own list; a type not listed here keeps the
			// icon and color from the previous Show.
			switch (reward.Type)
			{
				case LevelReward.RewardType.Case:
					var casePref = CaseList.GetCase(reward.Value);
					icon.sprite = casePref.Icon;
					// Only the case with ID 2 uses the base color; every other case gets the case
					// color.
					background.color = casePref.ID == 2 ? backBaseColor : backCaseColor;
					break;
				case LevelReward.RewardType.Map:
					// For map rewards, Value holds the map id, converted with Convert.ToInt32, and
					// the icon shows the map type rather than the map itself.
					var map = Data.MapList.GetMap(System.Convert.ToInt32(reward.Value));
					icon.sprite = Data.MapList.GetMapTypeIcon(map.Type);
					background.color = backBaseColor;
					break;
				case LevelReward.RewardType.Unit:
					var unit = Data.UnitsInfo.GetUnit(reward.Value);
					icon.sprite = unit.Icon;
					background.color = backBaseColor;
					break;
				case LevelReward.RewardType.Money:
					var price = reward.Price;
					icon.sprite = PlayerInfo.MoneyIconList.GetIcon(price.Type);
					background.color = backBaseColor;
					break;
			}
		}
	}
}
