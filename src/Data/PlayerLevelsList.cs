using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class PlayerLevelInfo
	{
		/// <summary>
		/// The total experience that reaches the level.
		/// </summary>
		public int Experience;
		public Sprite Frame;
		public LevelReward Reward;
	}

	public class PlayerLevelsList : ScriptableObject
	{
		/// <summary>
		/// Level 1 first.
		/// </summary>
		[SerializeField] private PlayerLevelInfo[] levels;

		private static PlayerLevelInfo[] Levels => Resources.Load<PlayerLevelsList>("PlayerLevelsList").levels;

		public static int MaxLevel => Levels.Length;

		public static Sprite GetFrame(int level)
		{
			return Levels[Mathf.Clamp(level, 1, MaxLevel) - 1].Frame;
		}

		/// <summary>
		/// Null for a level without a reward, or past the last level.
		/// </summary>
		public static LevelReward GetReward(int level)
		{
			return level >= 1 && level <= MaxLevel ? Levels[level - 1].Reward : null;
		}

		public static int ExpToLevel(int level)
		{
			return Levels[Mathf.Clamp(level, 1, MaxLevel) - 1].Experience;
		}
	}

	[Serializable]
	public class LevelReward
	{
		public enum RewardType
		{
			Case, Map, Unit, Money
		}

		public RewardType Type;
		/// <summary>
		/// The case's name, the map's id or the unit's name.
		/// </summary>
		public string Value;
		public PlayerInfo.Price Price;
		/// <summary>
		/// The experience that comes with a unit.
		/// </summary>
		public int Amount;

		public int MapId => Convert.ToInt32(Value);

		public void GetUnit(out PlayerInfo.Units.Unit unit, out int amount)
		{
			unit = PlayerInfo.Units.Get(Value);
			amount = Amount;
		}
	}
}
