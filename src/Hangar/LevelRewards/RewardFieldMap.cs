/*
 * Fills a map reward entry: it looks up the map by the reward's map id and shows its name, type
 * name and type icon.
 */
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

namespace Hangar.LevelRewards
{
	public class RewardFieldMap : RewardField
	{
		[SerializeField] private Text mapName;
		[SerializeField] private Text mapTypeName;
		[SerializeField] private Image mapTypeIcon;

		protected override void Refresh(Data.LevelReward reward)
		{
			var map = Data.MapList.GetMap(reward.MapId);

			mapName.text = Localizator.s(map.Name);
			// The type label may be unassigned, so it is filled only when present.
			if (mapTypeName)
				mapTypeName.text = Localizator.s(map.Type.ToString());
			mapTypeIcon.sprite = Data.MapList.GetMapTypeIcon(map.Type);
		}
	}
}
