/*
 * Lists maps 0 to 3 in reusable fields each time the screen opens. Picking an open map stores its
 * id in the game load parameters, closes the screen and logs the map name to Amplitude.
 */
using System.Collections.Generic;
using UnityEngine;
using Dordevel;
using Dordevel.UI;
using Default.Utils;

namespace Hangar.MapsScreen
{
	public class MapsScreen : AbstractScreen
	{
		[SerializeField] private List<MapField> mapsFields;

		public override void Show(object[] args = null)
		{
			Refresh();
			base.Show(args);
		}

		private void Refresh()
		{
			for (int i = 0; i < 4; i++)
			{
				mapsFields.GetElementOrClone(i).Show(i, MapSelect);
			}
		}

		private void MapSelect(int mapId)
		{
			Game.LoadParams.MapId = mapId;
			OnBackPressed();
			SoundManager.PlayClick();
			Amplitude.Instance.logEvent("map_select", new Dictionary<string, object> { { "map", Data.MapList.GetMap(mapId).Name } });
		}
	}
}
