/*
 * A player panel that shows the level, the nickname cut to 11 characters, current experience, a
 * progress bar, the level frame and the next level's reward. It is refreshed from PlayerInfo on
 * each Show or InstantShow. Init initializes PlayerInfo.PlayerLevel before the base init, and
 * ShowRewards opens the LevelRewards screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Default.Utils;
using Dordevel;
using Dordevel.UI;

namespace Hangar
{
	public class PlayerBar : AnimatorHolder
	{
		[SerializeField] private Text levelText;
		[SerializeField] private Text nickname;
		[SerializeField] private Text experienceText;
		[SerializeField] private SlicedProgressBar experienceBar;
		[SerializeField] private Image levelFrame;
		[SerializeField] private NextLevelReward nextLevelReward;

		private void Refresh()
		{
			levelText.text = PlayerInfo.PlayerLevel.Level.ToString();
			nickname.text = PlayerInfo.PlayerStatistics.Name.Length > 11 ? PlayerInfo.PlayerStatistics.Name.Substring(0, 11) : PlayerInfo.PlayerStatistics.Name;

			experienceText.text = PlayerInfo.PlayerLevel.CurrentExp.ToString();
			// The bar takes ExpAmountToLevelUp directly as its fill amount.
			experienceBar.fillAmount = PlayerInfo.PlayerLevel.ExpAmountToLevelUp;

			levelFrame.sprite = Data.PlayerLevelsList.GetFrame(PlayerInfo.PlayerLevel.Level);

			nextLevelReward.Show();
		}

		public override void Show()
		{
			Refresh();
			base.Show();
		}

		public override void InstantShow()
		{
			Refresh();
			base.InstantShow();
		}

		public void ShowRewards()
		{
			ScreenController.Show<Hangar.LevelRewards.LevelRewards>();
			SoundManager.PlayClick();

			Amplitude.Instance.logEvent("playerbar_click");
		}

		public override void Init()
		{
			PlayerInfo.PlayerLevel.Init();
			base.Init();
		}
	}
}
