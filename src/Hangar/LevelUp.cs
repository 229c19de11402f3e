/*
 * Opens a level-up window when the player's level differs from the last level seen, then hands off
 * to the caller's callback and a reward popup. The window is a singleton that is found in the
 * scene or loaded from Resources, and static lastLevel remembers the last level; the first call
 * only records it. ShowWindow fills the level text and frame and plays a light scale-in; Close
 * finishes that animation if it is still running, and only a later Close really closes.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;
using Dordevel.UI;

namespace Hangar
{
	public class LevelUp : AnimatorHolder
	{
		[SerializeField] private Transform levelTransform;
		[SerializeField] private Text levelText;
		[SerializeField] private Image levelIcon;

		[SerializeField] private Transform light;

		private static LevelUp instance;

		private static int lastLevel;

		private Action onClose;

		private Sequence showSequence;

		private static void Init()
		{
			if (instance != null)
				return;

			instance = FindObjectOfType<LevelUp>();

			if (instance == null)
			{
				// The loaded copy starts hidden because ShowWindow calls Show itself.
				instance = Instantiate(Resources.Load<LevelUp>("LevelUp"));
				((AnimatorHolder)instance).Init();
				instance.InstantHide();
			}
		}

		private Data.LevelReward reward;

		public static void Show(Action onClose)
		{
			LevelRewards.LevelRewards.CheckRewards(PlayerInfo.PlayerLevel.Level);

			// A lastLevel of 0 (first call) or an unchanged level opens no window: level 5 after
			// lastLevel 4 shows it, while level 5 again just calls onClose.
			if (lastLevel == 0 || lastLevel == PlayerInfo.PlayerLevel.Level)
			{
				lastLevel = PlayerInfo.PlayerLevel.Level;
				onClose?.Invoke();
				return;
			}

			Init();
			instance.ShowWindow(onClose);
		}

		private void ShowWindow(Action onClose)
		{
			this.onClose = onClose;

			levelText.text = PlayerInfo.PlayerLevel.Level.ToString();
			levelIcon.sprite = Data.PlayerLevelsList.GetFrame(PlayerInfo.PlayerLevel.Level);

			reward = Data.PlayerLevelsList.GetReward(PlayerInfo.PlayerLevel.Level);

			lastLevel = PlayerInfo.PlayerLevel.Level;

			Show();
			SoundManager.Play("level-up-01");

			if (showSequence != null)
				showSequence.Kill();

			light.localScale = Vector3.zero;

			showSequence = DOTween.Sequence();
			showSequence.AppendInterval(0.3f);
			showSequence.Append(light.DOScale(1.1f, 0.3f));
			showSequence.Append(light.DOScale(1f, 0.1f));
			showSequence.OnComplete(() =>
			{
				light.localScale = Vector3.one;
			});
			// Runs on unscaled time so the light animates even when timeScale is zero.
			showSequence.SetUpdate(true);
		}

		public void Close()
		{
			if (showSequence != null && showSequence.IsActive() && showSequence.IsPlaying())
			{
				// Killing with completion jumps the light to full scale, and the window stays open
				// until the next Close.
				showSequence.Kill(true);
			}
			else
			{
				Hide();
				onClose?.Invoke();
				if (reward != null)
					ScreenController.Show<GainRewardPopup>(new object[] { reward });
			}
		}
	}
}
