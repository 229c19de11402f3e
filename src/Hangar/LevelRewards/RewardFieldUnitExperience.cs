/*
 * Shows a unit-experience reward: the unit's icon sprite, its name, and the amount from GetUnit's
 * second out value.
 */
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

namespace Hangar.LevelRewards
{
	public class RewardFieldUnitExperience : RewardField
	{
		[SerializeField] private Image icon;
		[SerializeField] private Text name;
		[SerializeField] private Text experienceCount;

		private UnitRenderer renderer;

		protected override void Refresh(Data.LevelReward reward)
		{
			if (renderer != null)
				UnitRendererController.Hide(renderer);

			PlayerInfo.Units.Unit unit;
			int amount;
			// The second out value is read here as an experience amount, while RewardFieldUnit
			// reads the same call as a level.
			reward.GetUnit(out unit, out amount);

			icon.sprite = unit.Info.Icon;

			// The name and count labels may be unassigned and are skipped then.
			if (name)
				name.text = Localizator.s(unit.Name);

			if(experienceCount)
				experienceCount.text = amount.ToString();
		}

		public override void Hide()
		{
			if (renderer != null)
				UnitRendererController.Hide(renderer);
			base.Hide();
		}
	}
}
