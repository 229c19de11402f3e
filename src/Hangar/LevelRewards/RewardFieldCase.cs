/*
 * Fills a case reward's field with the icon and the localized name of the case whose ID is the
 * reward's Value.
 */
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

namespace Hangar.LevelRewards
{
	public class RewardFieldCase : RewardField
	{
		[SerializeField] private Image icon;
		[SerializeField] private Text caseName;

		protected override void Refresh(Data.LevelReward reward)
		{
			var casePref = Data.CaseList.GetCase(reward.Value);

			icon.sprite = casePref.Icon;
			caseName.text = Localizator.s(casePref.Name);
		}
	}
}
