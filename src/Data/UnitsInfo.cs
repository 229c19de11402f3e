using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class UnitInfo
	{
		public string Name;
		public string ClassName;
		public string Description;
		public Sprite Icon;
		public int SkinsCount = 1;
		public Game.Unit.UnitObject Prefab;
		public float Health;
		public float HealthLevelUp;

		/// <summary>
		/// Health 100 with HealthLevelUp 10 gives 120 at level 3.
		/// </summary>
		public float GetHealth(int level)
		{
			return Health + HealthLevelUp * (level - 1);
		}
	}

	/// <summary>
	/// The upgrade of a unit from one level to the next: its price and the experience it needs.
	/// </summary>
	[Serializable]
	public class UnitLevelInfo
	{
		public PlayerInfo.Price Price;
		public int Experience;
	}

	public class UnitsInfo : ScriptableObject
	{
		[SerializeField] private UnitInfo[] units;
		[SerializeField] private UnitLevelInfo[] levels;

		private static UnitsInfo Instance => Resources.Load<UnitsInfo>("UnitsInfo");

		public static UnitInfo[] Units => Instance.units;

		public static UnitInfo GetUnit(string name)
		{
			return Array.Find(Units, unit => unit.Name == name);
		}

		/// <summary>
		/// The upgrade from level to level + 1. A locked unit (level 0) takes the first, and levels
		/// past the table take its last.
		/// </summary>
		public static UnitLevelInfo GetLevel(int level)
		{
			return Instance.levels[Mathf.Clamp(level, 1, Instance.levels.Length) - 1];
		}
	}
}
