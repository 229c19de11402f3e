/*
 * Gives access to the map table in the MapList resource. GetMap returns the map at an index, or
 * null outside the array, and GetMapTypeIcon takes the icon at the map type's integer value.
 */
using System;
using UnityEngine;

namespace Data
{
	public enum MapType
	{
		Classic
	}

	[Serializable]
	public class MapData
	{
		public string Name;
		public string SceneName;
		public MapType Type;
		public Sprite Icon;
		public int LevelRequired;
		public string Description;
	}

	public class MapList : ScriptableObject
	{
		[SerializeField] private MapData[] maps;
		[SerializeField] private Sprite[] typeIcons;

		private static MapList Instance => Resources.Load<MapList>("MapList");

		/// <summary>
		/// Null for an id that has no map.
		/// </summary>
		public static MapData GetMap(int id)
		{
			return id >= 0 && id < Instance.maps.Length ? Instance.maps[id] : null;
		}

		public static Sprite GetMapTypeIcon(MapType type)
		{
			// Classic is 0, so it takes the first icon; typeIcons needs an entry for each MapType.
			return Instance.typeIcons[(int)type];
		}
	}
}
