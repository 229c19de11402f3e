using System.Collections.Generic;
using Game.AI;
using Game.Unit;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Start of a map's scene: creates the units of TeamsInfo, gives each bot its mind, and starts
    /// the bullets, respawns, visibility, the player's vision and the player's camera.
    /// </summary>
    public class GameController : MonoBehaviour
    {
        [SerializeField] private float respDelay = 5;

        private void Start()
        {
            MapInfo mapInfo = FindObjectOfType<MapInfo>();
            GameInfo.RespDelay = respDelay;
            GameInfo.Units = new List<UnitObject>();
            foreach (TeamsInfo.Member member in TeamsInfo.Members)
            {
                UnitObject unit = UnitObject.Create(new UnitCreateParams(member.Name, member.Info, member.Level, 0));
                unit.UnitController.SetTeam(member.Team);
                unit.UnitController.SetName(member.Name);
                GameInfo.Units.Add(unit);
                if (member.IsPlayer)
                {
                    GameInfo.PlayerUnit = unit;
                    continue;
                }
                // The bot's mind starts again with every life of its unit.
                TankDuelist bot = unit.gameObject.AddComponent<TankDuelist>();
                unit.UnitController.OnInit.AddListener(_ => bot.Init(unit, mapInfo));
            }

            BulletController.Init();
            gameObject.AddComponent<RespController>().Init(mapInfo);
            VisibilityController.Start(GameInfo.Units);
            gameObject.AddComponent<PlayerVisionController>().Init(GameInfo.PlayerUnit);
            PlayerCamera playerCamera = FindObjectOfType<PlayerCamera>();
            playerCamera.Show(GameInfo.PlayerUnit.transform, playerCamera.transform.position.y, mapInfo.Navigation.Center.position);
        }
    }
}
