using System;
using System.Collections.Generic;
using System.Linq;
using Default.Utils;
using Dordevel;
using UnityEngine;

/// <summary>
/// The player's own state, kept in SavePrefs so that it lasts between runs.
/// </summary>
public static class PlayerInfo
{
    private static void Save(string key, int value)
    {
        SavePrefs.SetInt(key, value);
        SavePrefs.Save();
    }

    public static class PlayerStatistics
    {
        public enum ParamType
        {
            Kill, Death, GameWon, GameStart
        }

        public static int Get(ParamType param)
        {
            return SavePrefs.GetInt("statistics_" + param, 0);
        }

        /// <summary>
        /// A default name until the player edits it.
        /// </summary>
        public static string Name
        {
            get { return SavePrefs.GetString("player_name", "Player"); }
            set
            {
                SavePrefs.SetString("player_name", value);
                SavePrefs.Save();
            }
        }
    }

    public static class Units
    {
        /// <summary>
        /// The player's copy of a unit: its level (0 while locked) and the experience gathered
        /// toward the next one.
        /// </summary>
        public class Unit
        {
            public Unit(Data.UnitInfo info)
            {
                Info = info;
            }

            public Data.UnitInfo Info { get; }
            public string Name => Info.Name;
            /// <summary>
            /// The first unit of UnitsInfo starts at level 1, the others locked at 0.
            /// </summary>
            public int Level => SavePrefs.GetInt("unit_level_" + Name, Name == Data.UnitsInfo.Units[0].Name ? 1 : 0);
            public int VacantExperience => SavePrefs.GetInt("unit_experience_" + Name, 0);
            public int ExperienceForNextLevel => Data.UnitsInfo.GetLevel(Level).Experience;
            public bool IsAvailable => Level >= 1;
            public bool CanLevelUp => VacantExperience >= ExperienceForNextLevel;

            /// <summary>
            /// Spends the experience of the level and rises one; the caller pays the price.
            /// </summary>
            public void LevelUp()
            {
                Save("unit_experience_" + Name, VacantExperience - ExperienceForNextLevel);
                Save("unit_level_" + Name, Level + 1);
            }

            /// <summary>
            /// A reward of this unit: it is unlocked and gains the experience.
            /// </summary>
            public void Gain(int experience)
            {
                Save("unit_level_" + Name, Mathf.Max(Level, 1));
                Save("unit_experience_" + Name, VacantExperience + experience);
            }
        }

        private static readonly Dictionary<string, Unit> units = new Dictionary<string, Unit>();

        /// <summary>
        /// The same Unit for a name every time, or null for a name that UnitsInfo lacks.
        /// </summary>
        public static Unit Get(string name)
        {
            if (!units.TryGetValue(name, out Unit unit) && Data.UnitsInfo.GetUnit(name) is Data.UnitInfo info)
            {
                units[name] = unit = new Unit(info);
            }
            return unit;
        }

        /// <summary>
        /// The unit the player fights with: the first until the player chooses another.
        /// </summary>
        public static Unit SelectedUnit
        {
            get { return Get(SavePrefs.GetString("selected_unit", Data.UnitsInfo.Units[0].Name)); }
            set
            {
                SavePrefs.SetString("selected_unit", value.Name);
                SavePrefs.Save();
            }
        }

        public static List<Unit> GetAllAvailable()
        {
            return Data.UnitsInfo.Units.Select(info => Get(info.Name)).Where(unit => unit.IsAvailable).ToList();
        }
    }

    public static class Money
    {
        public enum Param
        {
            Money, PremiumMoney
        }

        public static int Get(Param type)
        {
            return SavePrefs.GetInt("money_" + type, 0);
        }

        public static bool Check(Param type, int amount)
        {
            return Get(type) >= amount;
        }

        public static bool Check(Price price)
        {
            return Check(price.Type, price.Value);
        }

        public static void Add(Param type, int amount)
        {
            Save("money_" + type, Get(type) + amount);
        }

        public static void Add(Price price)
        {
            Add(price.Type, price.Value);
        }
    }

    [Serializable]
    public class Price
    {
        public Money.Param Type;
        public int Value;

        public static Price operator -(Price price)
        {
            return new Price { Type = price.Type, Value = -price.Value };
        }
    }

    public static class PlayerLevel
    {
        private static int experience;

        /// <summary>
        /// Loads the player's experience.
        /// </summary>
        public static void Init()
        {
            experience = SavePrefs.GetInt("player_experience", 0);
        }

        public static int CurrentExp => experience;

        public static int Level
        {
            get
            {
                int level = 1;
                while (level < Data.PlayerLevelsList.MaxLevel && Data.PlayerLevelsList.ExpToLevel(level + 1) <= experience)
                {
                    level++;
                }
                return level;
            }
        }

        /// <summary>
        /// How far from this level to the next, from 0 to 1; 1 at the last level.
        /// </summary>
        public static float ExpAmountToLevelUp
        {
            get
            {
                int level = Level;
                if (level == Data.PlayerLevelsList.MaxLevel)
                {
                    return 1;
                }
                int from = Data.PlayerLevelsList.ExpToLevel(level);
                return (float)(experience - from) / (Data.PlayerLevelsList.ExpToLevel(level + 1) - from);
            }
        }
    }

    public static class PlayerCases
    {
        public class CaseRow
        {
            public string CaseID;
            public DateTime OpenAt;
            internal int Slot;
        }

        public static int CaseCount => SavePrefs.GetInt("case_count", 0);

        /// <summary>
        /// The cases the player holds, in the order they were gained.
        /// </summary>
        public static List<CaseRow> Cases => Enumerable.Range(0, CaseCount).Select(i => new CaseRow
        {
            Slot = i,
            CaseID = SavePrefs.GetString("case_id_" + i, ""),
            OpenAt = new DateTime(long.Parse(SavePrefs.GetString("case_open_" + i, "0")), DateTimeKind.Utc)
        }).ToList();

        /// <summary>
        /// Gives the player a case, which opens once its case's time has passed.
        /// </summary>
        public static void Add(string caseId)
        {
            var row = new CaseRow { Slot = CaseCount, CaseID = caseId, OpenAt = SynchronizedTime.Time.AddHours(Data.CaseList.GetCase(caseId).OpenHours) };
            SavePrefs.SetString("case_id_" + row.Slot, caseId);
            Save("case_count", row.Slot + 1);
            CaseBoost(row);
        }

        /// <summary>
        /// Saves the row's new opening time.
        /// </summary>
        public static void CaseBoost(CaseRow row)
        {
            SavePrefs.SetString("case_open_" + row.Slot, row.OpenAt.Ticks.ToString());
            SavePrefs.Save();
        }
    }

    public class MoneyIconList : ScriptableObject
    {
        [SerializeField] private List<MoneyIcon> icons;

        public static Sprite GetIcon(Money.Param type)
        {
            return Resources.Load<MoneyIconList>("MoneyIconList").icons.Find(icon => icon.Type == type).Icon;
        }
    }

    [Serializable]
    public class MoneyIcon
    {
        public Money.Param Type;
        public Sprite Icon;
    }
}
