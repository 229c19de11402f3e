using System.Collections.Generic;
using Data;
using Game.AI;
using Random = UnityEngine.Random;

namespace Game
{
    /// <summary>
    /// The two teams of the next battle, as GameController creates them: the player's selected unit
    /// with bot team-mates on team 0, and bots on team 1, all at the level of the player's unit.
    /// </summary>
    public static class TeamsInfo
    {
        public class Member
        {
            public string Name;
            public UnitInfo Info;
            public int Level;
            public int Team;
            public bool IsPlayer;
        }

        public const int TeamSize = 3;

        public static List<Member> Members { get; } = new List<Member>();

        public static void GenerateTeams()
        {
            Members.Clear();
            BotNames.Reset();
            PlayerInfo.Units.Unit player = PlayerInfo.Units.SelectedUnit;
            Members.Add(new Member { Name = PlayerInfo.PlayerStatistics.Name, Info = player.Info, Level = player.Level, IsPlayer = true });
            for (int i = 1; i < TeamSize * 2; i++)
            {
                UnitInfo info = UnitsInfo.Units[Random.Range(0, UnitsInfo.Units.Length)];
                Members.Add(new Member { Name = BotNames.GetName(), Info = info, Level = player.Level, Team = i < TeamSize ? 0 : 1 });
            }
        }
    }
}
