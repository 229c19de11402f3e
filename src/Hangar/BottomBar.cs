/*
 * Hangar bottom screen. Init loads the player bar, case panel and right bar prefabs once and
 * collects them, and each show or hide variant passes the call to them before calling the base
 * screen. Show points the hangar camera at the half-right position and fills in the selected map's
 * labels. Fight runs a connection check popup that calls StartFight, which builds the teams, loads
 * the map's scene and logs the battle start.
 */
using System;
using System.Collections.Generic;
using Default;
using Default.Utils;
using Game;
using Hangar.CasePanel;
using Hangar.MapsScreen;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;
using Dordevel.UI;

namespace Hangar
{
	public class BottomBar : AbstractScreen
	{

		[SerializeField] private Text mapName = default;
		[SerializeField] private Text mapLabel = default;
		[SerializeField] private Image mapTypeIcon = default;
		[SerializeField] private Text mapTypeName = default;

		private PlayerBar playerBar;
		private CasePanel.CasePanel casePanel;
		private RightBar rightBar;

		private HangarCamera hangarCamera;

		private List<AnimatorHolder> animatorHolders = new List<AnimatorHolder>();

		public void Fight()
		{
			SoundManager.PlayClick();
			ScreenController.Show<CheckConnectionPopup>(new object[] {
				new Action(StartFight)
			});
		}

		public void StartFight()
		{
			TeamsInfo.GenerateTeams();

			LoadLevel.Show(Data.MapList.GetMap(LoadParams.MapId).SceneName, true);

			// The event records the selected map's name and the selected unit's name.
			Amplitude.Instance.logEvent("battle_start",new Dictionary<string, object>()
			{
				{"map",Data.MapList.GetMap(LoadParams.MapId).Name},
				{"unit",PlayerInfo.Units.SelectedUnit.Name}
			});
		}

		public void Shop()
		{
			Amplitude.Instance.logEvent("shop_click");
		}

		public void Maps()
		{
			ScreenController.Show<MapsScreen.MapsScreen>();
			SoundManager.PlayClick();
			Amplitude.Instance.logEvent("maps_click");
		}

		public override void Init()
		{
			base.Init();

			// Each panel is created only while its field is null, so calling Init again adds no
			// duplicate instances or holder entries.
			if (playerBar == null)
			{
				playerBar = Instantiate(Resources.Load<PlayerBar>("PlayerBar"));
				playerBar.Init();
				animatorHolders.Add(playerBar);
			}

			if (casePanel == null)
			{
				casePanel = Instantiate(Resources.Load<CasePanel.CasePanel>("CasePanel"));
				casePanel.Init();
				animatorHolders.Add(casePanel);
			}

			if (rightBar == null)
			{
				rightBar = Instantiate(Resources.Load<RightBar>("RightBar"));
				rightBar.Init();
				animatorHolders.Add(rightBar);
			}
		}

		public override void Show(object[] args = null)
		{
			if (args != null && args.Length > 0)
			{
				// A camera passed in args[0] replaces the stored one. If the argument is not a
				// HangarCamera, the cast gives null and a scene search runs below.
				hangarCamera = args[0] as HangarCamera;
			}

			for (var i = 0; i < animatorHolders.Count; i++)
			{
				animatorHolders[i].Show();
			}

			// The camera found or passed in is kept across shows, so the scene is searched only
			// while none is stored.
			if(hangarCamera == null)
				hangarCamera = FindObjectOfType<HangarCamera>();
			
			if(hangarCamera != null)
				hangarCamera.MovePosition(HangarCamera.CameraPositionType.HalfRight);

			var map = Data.MapList.GetMap(LoadParams.MapId);

			mapName.text = Localizator.s( map.Name );
			mapLabel.text = Localizator.s("map") + ':';
			mapTypeIcon.sprite = Data.MapList.GetMapTypeIcon(map.Type);
			// The map type name label is optional; the other labels are required.
			if (mapTypeName) mapTypeName.text = Localizator.s(map.Type.ToString());
			
			
			base.Show(args);
		}

		public override void Hide(Action onHideCallback)
		{
			for (var i = 0; i < animatorHolders.Count; i++)
			{
				animatorHolders[i].Hide();
			}

			base.Hide(onHideCallback);
		}

		public override void InstantShow()
		{
			for (var i = 0; i < animatorHolders.Count; i++)
			{
				animatorHolders[i].InstantShow();
			}

			base.InstantShow();
		}

		public override void InstantHide()
		{
			for (var i = 0; i < animatorHolders.Count; i++)
			{
				animatorHolders[i].InstantHide();
			}

			base.InstantHide();
		}

	}
}
