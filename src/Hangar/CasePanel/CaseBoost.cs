/*
 * Popup for speeding up a case timer. Show expects the case row and an optional callback for
 * opening the case, and it hides at once when no args are given. Refresh draws the timer and the
 * premium price. MoneyBoost pays that price to make the case openable now. AdBoost plays a
 * rewarded video that moves the open time one hour earlier, and it closes the popup only if that
 * made the case openable.
 */
using System;
using Default.Utils;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

namespace Hangar.CasePanel
{
	public class CaseBoost : Dordevel.UI.AbstractPopup
	{

		/// <summary>
		/// One premium unit per 720 seconds left, rounded up: 3600 s costs 5, and 3601 s costs 6.
		/// </summary>
		private const float boostPriceCoef = 1f / 720;

		[SerializeField] private Text title = default;
		[SerializeField] private Image icon = default;
		[SerializeField] private Timer caseTimer = default;
		[SerializeField] private Button moneyBoost = default;
		[SerializeField] private Button adBoost = default;
		[SerializeField] private PriceElement moneyBoostPrice = default;
		[SerializeField] private CanvasGroup adBoostInfo = default;
		[SerializeField] private CanvasGroup moneyBoostInfo = default;

		private PlayerInfo.PlayerCases.CaseRow @case;
		private Action<PlayerInfo.PlayerCases.CaseRow> onOpen;

		public override void Show(object[] args = null)
		{
			if (args == null)
			{
				InstantHide();
				return;
			}

			// Missing entries keep the case and callback from the previous Show.
			if (args.Length > 0)
			{
				@case = args[0] as PlayerInfo.PlayerCases.CaseRow;
			}
			if (args.Length > 1)
			{
				onOpen = args[1] as Action<PlayerInfo.PlayerCases.CaseRow>;
			}

			base.Show(args);
			Refresh();
		}

		private void Refresh()
		{
			if (@case == null)
				return;

			var caseInfo = Data.CaseList.GetCase(@case.CaseID);
			title.text = Localizator.s(caseInfo.Name).ToUpper();
			icon.sprite = caseInfo.Icon;
			caseTimer.Show(@case.OpenAt);
			var time = @case.OpenAt - SynchronizedTime.Time;
			// A negative remaining time means the case can already be opened, so both boost
			// buttons are disabled and dimmed.
			if (time.TotalSeconds < 0)
			{
				moneyBoost.interactable = false;
				adBoost.interactable = false;
				moneyBoostInfo.alpha = adBoostInfo.alpha = 0.5f;
			}
			else
			{
				int price = Mathf.CeilToInt(boostPriceCoef * (float) time.TotalSeconds);
				moneyBoostPrice.Show(price);
				moneyBoost.interactable = true;
				adBoost.interactable = true;
				moneyBoostInfo.alpha = adBoostInfo.alpha = 1f;
			}
		}

		public void MoneyBoost()
		{
			Amplitude.Instance.logEvent("case_boost_click", new System.Collections.Generic.Dictionary<string, object>()
			{
				{"from", "crystal"}
			});
			var time = @case.OpenAt - SynchronizedTime.Time;
			if (time.TotalSeconds < 0)
				return;

			// The price is worked out again from the current time, so it can only be equal to or
			// lower than the one last shown.
			int price = Mathf.CeilToInt(boostPriceCoef * (float) time.TotalSeconds);
			if (!PlayerInfo.Money.Check(PlayerInfo.Money.Param.PremiumMoney, price))
			{
				NotePopup.Show(moneyBoost.transform.position, new Vector3(160, 60), NotePopup.Allow.RightBottom,
					Localizator.s("no_crystal").ToUpper());
				return;
			}

			// The charge, the new open time and the save through CaseBoost happen before logging.
			// time_left reports the time that was left before the boost.
			PlayerInfo.Money.Add(PlayerInfo.Money.Param.PremiumMoney, -price);
			@case.OpenAt = SynchronizedTime.Time;
			Refresh();
			PlayerInfo.PlayerCases.CaseBoost(@case);

			Amplitude.Instance.logEvent("case_boost", new System.Collections.Generic.Dictionary<string, object>()
			{
				{"from", "crystal"},
				{"id", @case.CaseID},
				{"time_left", (int) time.TotalMinutes},
				{"case_count", PlayerInfo.PlayerCases.CaseCount}
			});

			// The popup closes before the callback, so the callback runs with the popup already
			// going away.
			OnBackPressed();

			if (onOpen != null)
			{
				onOpen.Invoke(@case);
			}
		}

		public void AdBoost()
		{
			Amplitude.Instance.logEvent("case_boost_click", new System.Collections.Generic.Dictionary<string, object>()
			{
				{"from", "ads"}
			});
			if (DordevelLocator.getPlugin().IsRewardedVideoLoaded)
			{
				DordevelLocator.getPlugin().ShowRewardedVideoAd(OnAdShowSuccess);
			}
			else
			{
				NotePopup.Show(adBoost.transform.position, new Vector3(-160, 60), NotePopup.Allow.LeftBottom,
					Localizator.s("ads_not_ready").ToUpper());
			}
		}

		private void OnAdShowSuccess()
		{
			// With 90 minutes left, 30 remain and the popup stays open. With 40 minutes left, the
			// time becomes -20 minutes, so the popup closes and the case is passed to the
			// callback.
			@case.OpenAt = @case.OpenAt.AddHours(-1);
			var time = @case.OpenAt - SynchronizedTime.Time;
			Refresh();
			PlayerInfo.PlayerCases.CaseBoost(@case);

			// Unlike the premium boost, time_left here is measured after the hour is removed, so
			// it can be negative.
			Amplitude.Instance.logEvent("case_boost", new System.Collections.Generic.Dictionary<string, object>()
			{
				{"from", "ads"},
				{"id", @case.CaseID},
				{"time_left", (int) time.TotalMinutes},
				{"case_count", PlayerInfo.PlayerCases.CaseCount}
			});

			if (time.TotalSeconds < 0)
			{
				OnBackPressed();

				if (onOpen != null)
				{
					onOpen.Invoke(@case);
				}
			}
		}
	}
}
