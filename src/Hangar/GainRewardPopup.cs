using System;
using Data;
using Dordevel.UI;
using Hangar.LevelRewards;
using UnityEngine;

namespace Hangar
{
	/// <summary>
	/// Shows a reward just gained, the LevelReward in args[0], in the field of its kind.
	/// </summary>
	public class GainRewardPopup : AbstractPopup
	{
		/// <summary>
		/// One field per LevelReward.RewardType, in its order.
		/// </summary>
		[SerializeField] private RewardField[] fields;

		public override void Show(object[] args = null)
		{
			base.Show(args);
			var reward = (LevelReward)args[0];
			foreach (RewardField field in fields)
			{
				field.Hide();
			}
			fields[(int)reward.Type].Show(reward);
		}

		/// <summary>
		/// The fields go with the popup, so a unit field gives back its preview.
		/// </summary>
		public override void Hide(Action onHideCallback)
		{
			foreach (RewardField field in fields)
			{
				field.Hide();
			}
			base.Hide(onHideCallback);
		}
	}
}
