using System;
using Game.AI;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// The arena of a map's scene: its navigation and each team's respawn points.
    /// </summary>
    public class MapInfo : MonoBehaviour
    {
        [Serializable]
        public class Team
        {
            public Transform[] RespPoints;
        }

        public StaticNavigation Navigation;
        public Team[] Teams;

        public Transform[] GetRespPoints(int team)
        {
            return Teams[team].RespPoints;
        }
    }
}
