using System.Collections.Generic;
using Data;
using Default.Utils;
using Dordevel;
using Dordevel.UI;
using UnityEngine;

namespace Hangar.LevelRewards
{
	/// <summary>
	/// The rewards of the player's levels: for each level that has one, a field of the reward's kind
	/// and a point with the level's number, step apart along the track. CheckRewards grants, once
	/// each, the rewards of the levels reached.
	/// </summary>
	public class LevelRewards : AbstractScreen
	{
		/// <summary>
		/// One field per LevelReward.RewardType, in its order.
		/// </summary>
		[SerializeField] private RewardField[] fieldTemplates;
		[SerializeField] private List<RewardPoint> points;
		[SerializeField] private float step = 200;

		private readonly List<RewardField> fields = new List<RewardField>();

		public override void Show(object[] args = null)
		{
			base.Show(args);
			foreach (RewardField field in fields)
			{
				field.Hide();
				Destroy(field.gameObject);
			}
			fields.Clear();

			int shown = 0;
			for (int level = 1; level <= PlayerLevelsList.MaxLevel; level++)
			{
				LevelReward reward = PlayerLevelsList.GetReward(level);
				if (reward == null)
					continue;
				RewardField template = fieldTemplates[(int)reward.Type];
				RewardField field = Instantiate(template, template.transform.parent);
				field.Show(reward);
				((RectTransform)field.transform).anchoredPosition = new Vector2(level * step, 0);
				fields.Add(field);
				points.GetElementOrClone(shown++).Show(level * step, level);
			}
			for (int i = shown; i < points.Count; i++)
			{
				points[i].Hide();
			}
		}

		public static void CheckRewards(int level)
		{
			for (int i = 1; i <= level; i++)
			{
				LevelReward reward = PlayerLevelsList.GetReward(i);
				if (reward == null || SavePrefs.GetInt("level_reward_" + i, 0) == 1)
					continue;
				SavePrefs.SetInt("level_reward_" + i, 1);
				switch (reward.Type)
				{
					case LevelReward.RewardType.Case:
						PlayerInfo.PlayerCases.Add(reward.Value);
						break;
					case LevelReward.RewardType.Unit:
						reward.GetUnit(out PlayerInfo.Units.Unit unit, out int experience);
						unit.Gain(experience);
						break;
					case LevelReward.RewardType.Money:
						PlayerInfo.Money.Add(reward.Price);
						break;
					// A map opens by the player's level alone.
				}
			}
			SavePrefs.Save();
		}
	}
}
