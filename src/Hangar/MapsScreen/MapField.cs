/*
 * Renders one map slot in one of three states: missing (no map for the id), locked (player level
 * below the map's requirement) or open. The state is kept in locked, which Select checks before
 * passing the id to onSelect; ShowInfo opens the MapInfo popup for the same id. MapInfo takes the
 * id from its first Show argument and fills the name, icon, type and description.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Data;
using Dordevel;
using Dordevel.UI;
using Default.Utils;

namespace Hangar.MapsScreen
{
	public class MapField : MonoBehaviour
	{
		[SerializeField] private Text mapName;
		[SerializeField] private Text typeName;
		[SerializeField] private Image mapIcon;
		[SerializeField] private Image typeIcon;
		[SerializeField] private GameObject infoButton;
		[SerializeField] private GameObject lockObject;
		[SerializeField] private NameTextField lockInfo;
		[SerializeField] private Text lockInfoValue;
		[SerializeField] private GameObject notExistObject;

		private int mapId;

		private bool locked = false;

		private Action<int> onSelect;

		public void Show(int mapId, Action<int> onSelect)
		{
			this.mapId = mapId;
			this.onSelect = onSelect;

			var map = MapList.GetMap(mapId);
			// A missing map counts as locked so Select does nothing; the name and icons keep
			// whatever they showed before.
			if (map == null)
			{
				locked = true;
				infoButton.SetActive(false);
				lockObject.SetActive(false);
				notExistObject.SetActive(true);
				return;
			}
			notExistObject.SetActive(false);

			mapName.text = Localizator.s(map.Name);
			mapIcon.sprite = map.Icon;
			if (typeName)
				typeName.text = Localizator.s(map.Type.ToString());
			typeIcon.sprite = MapList.GetMapTypeIcon(map.Type);

			if (map.LevelRequired > PlayerInfo.PlayerLevel.Level)
			{
				locked = true;
				infoButton.SetActive(false);
				lockObject.SetActive(true);
				lockInfo.text = Localizator.s("collect");
				// The lock shows PlayerLevelsList.ExpToLevel for the required level, while the
				// type icon and name are hidden.
				lockInfoValue.text = PlayerLevelsList.ExpToLevel(map.LevelRequired).ToString();
				typeIcon.gameObject.SetActive(false);
				mapName.gameObject.SetActive(false);
			}
			else
			{
				// Every toggle is reset here because the same field object is reused across Show
				// calls.
				locked = false;
				infoButton.SetActive(true);
				lockObject.SetActive(false);
				typeIcon.gameObject.SetActive(true);
				mapName.gameObject.SetActive(true);
			}
		}

		public void ShowInfo()
		{
			ScreenController.Show<MapInfo>(new object[] { mapId });
		}

		public void Select()
		{
			if (locked)
				return;
			onSelect?.Invoke(mapId);
		}
	}

	public class MapInfo : AbstractPopup
	{
		[SerializeField] private Text mapName;
		[SerializeField] private Text typeName;
		[SerializeField] private Text description;
		[SerializeField] private Image mapIcon;
		[SerializeField] private Image typeIcon;

		private int mapId;

		public override void Show(object[] args = null)
		{
			// Without an id argument the popup keeps the content of the previous map.
			if(args != null && args.Length > 0)
			{
				mapId = (int)args[0];

				Refresh();
			}
			base.Show(args);
		}

		private void Refresh()
		{
			// There is no null check here, so the id must name an existing map.
			var map = MapList.GetMap(mapId);
			mapName.text = Localizator.s(map.Name);
			mapIcon.sprite = map.Icon;
			if (typeName)
				typeName.text = Localizator.s(map.Type.ToString());
			typeIcon.sprite = MapList.GetMapTypeIcon(map.Type);
			description.text = Localizator.s(map.Description);
		}
	}
}
