using System.Collections.Generic;
using Game.Unit;

namespace Game
{
    /// <summary>
    /// The battle in progress, as GameController fills it.
    /// </summary>
    public static class GameInfo
    {
        public static List<UnitObject> Units { get; set; } = new List<UnitObject>();
        public static UnitObject PlayerUnit { get; set; }
        /// <summary>
        /// Seconds from a unit's death to its respawn.
        /// </summary>
        public static float RespDelay { get; set; }
    }
}
