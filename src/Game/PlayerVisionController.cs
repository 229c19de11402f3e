/*
 * Every frame, shows each unit in GameInfo.Units that is on the player's team or in
 * VisibilityController's visible list for that team, and hides the rest. Init must run before the
 * first Update, because Refresh reads playerTank.
 */
using Game.Unit;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Контроллдер видимости персонажей
    /// </summary>
    public class PlayerVisionController : MonoBehaviour
    {
        private UnitObject playerTank;


        public void Init(UnitObject playerTank)
        {
            this.playerTank = playerTank;

            Refresh();
        }

        private void Update()
        {
            Refresh();
        }

        private void Refresh()
        {
            // Показываем только те, которые в области видимости, остальных скрываем
            List<UnitObject> visibleUnits = VisibilityController.GetTeamVisible(playerTank.UnitController.Team);
            for (int i = 0; i < GameInfo.Units.Count; ++i)
            {
                // Contains is a linear search, so each frame costs the number of units times the
                // number of visible units.
                if (GameInfo.Units[i].UnitController.Team == playerTank.UnitController.Team || visibleUnits.Contains(GameInfo.Units[i]))
                {
                    GameInfo.Units[i].UnitRenderer.Show();
                }
                else
                {
                    GameInfo.Units[i].UnitRenderer.Hide(3);
                }
            }
        }
    }
}
