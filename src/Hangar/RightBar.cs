/*
 * A side bar with buttons for the settings, heroes and daily missions screens and for the no-ads
 * purchase; each button plays a click sound and logs to Amplitude. Refresh sets two notice markers
 * and shows the no-ads button while the no_ads flag is 0. It runs on every Show and from
 * PurchasesManager after a no-ads purchase, and the daily missions marker also updates on each
 * mission change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;
using Dordevel.UI;
using Data;

namespace Hangar
{
	public class RightBar : AnimatorHolder
	{
		[SerializeField] private GameObject heroesNote;
		[SerializeField] private GameObject dailyMissionsNote;

		[SerializeField] private Button noAdsButton;

		private void Start()
		{
			// Subscribes in Start and ignores the mission id; the listener is not removed anywhere
			// in this class.
			Data.DailyMissions.Instance.OnMissionChanged.AddListener((_id) =>
			{
				UpdateDailyMissionsNote();
			});
		}

		public override void Show()
		{
			base.Show();
			Refresh();
		}

		public void Refresh()
		{
			UpdateHeroesNote();
			UpdateDailyMissionsNote();

			noAdsButton.gameObject.SetActive(SavePrefs.GetInt("no_ads", 0) == 0);
		}

		private void UpdateHeroesNote()
		{
			// Both markers may be unassigned and are skipped then.
			if (heroesNote)
			{
				// The heroes marker lights if any available unit can level up, and the loop stops
				// at the first one found.
				bool achive = false;
				var units = PlayerInfo.Units.GetAllAvailable();
				for (int i = 0; i < units.Count; i++)
				{
					if (units[i].CanLevelUp)
					{
						achive = true;
						break;
					}
				}
				heroesNote.SetActive(achive);
			}
		}

		private void UpdateDailyMissionsNote()
		{
			if (dailyMissionsNote)
			{
				// The marker stays lit while any daily mission is still unclaimed.
				dailyMissionsNote.SetActive(!Data.DailyMissions.Instance.IsAllMissionClaimed);
			}
		}

		public void Settings()
		{
			ScreenController.Show<SettingsWindow>();
			SoundManager.PlayClick();
			Amplitude.Instance.logEvent("settings_click");
		}

		public void Heroes()
		{
			ScreenController.Show<Hangar.UnitsSelector.UnitsSelectorScreen>();
			SoundManager.PlayClick();

			Amplitude.Instance.logEvent("units_click", new Dictionary<string, object> { { "from", "bar" } });
		}

		public void DailyMissions()
		{
			ScreenController.Show<Hangar.DailyMissions.DailyMissionsScreen>();
			SoundManager.PlayClick();
			Amplitude.Instance.logEvent("daily_missions_click");
		}

		public void Statistic()
		{

		}

		public void BuyNoAds()
		{
			// The click is logged before the store request; the result comes back later through
			// PurchasesManager.OnBuyed once Init has subscribed it.
			Amplitude.Instance.logEvent("purchase", new Dictionary<string, object> { { "no_ads", "click" } });
			Purchases.PurchasesManager.Buy("no_ads");
		}
	}
}
