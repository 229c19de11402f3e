using DG.Tweening;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Контроллер респавна юнитов
    /// </summary>
    public class RespController : MonoBehaviour
    {
        private MapInfo mapInfo;

        /// <summary>
        /// Each unit is placed and initialized once, then hooked to respawn after every death. A
        /// second Init would add a second listener and double the respawns.
        /// </summary>
        public void Init(MapInfo mapInfo)
        {
            this.mapInfo = mapInfo;

            for(int i = 0; i < GameInfo.Units.Count; i++)
            {
                Resp(GameInfo.Units[i].UnitController);

                GameInfo.Units[i].UnitController.OnDie.AddListener((tank, from) => { TankDied(tank); });
            }
        }

        private void TankDied(DestroyableObject tank)
        {
            // The object must be a UnitController. Otherwise the cast yields null and Resp cannot
            // place it.
            DOVirtual.DelayedCall(GameInfo.RespDelay, () => Resp(tank as Unit.UnitController));
            if (GameInfo.PlayerUnit.UnitController == tank)
            {
                // The timer shows whole seconds rounded down, so 3.7 shows as 3.
                UI.RespawnTimer.InstantiateAndShow(Mathf.FloorToInt(GameInfo.RespDelay));
            }
        }

        private void Resp(Unit.UnitController tank)
        {
            Transform point = GetPoint(mapInfo.GetRespPoints(tank.Team), tank);
            tank.Place(point);
            tank.Init();
        }

        /// <summary>
        /// Получить точку респавна
        /// </summary>
        /// <param name="points">Набор точек респавна</param>
        /// <param name="tank">Текущий юнит</param>
        private Transform GetPoint(Transform[] points, Unit.UnitController tank)
        {
            float distance = 0; // Максимальная дистанция от сторонних персонажей
            int maxDistanceIndex = 0;   // Точка респавна с максимальной дистанцией до ближайшего врага

            for(int i = 0; i < points.Length; i++)
            {
                // Starts high so that a point with no other units counts as far from everyone.
                float minDistance = 1000;
                // Считаем дистанцию ближайших персонажей
                for (int j = 0; j < GameInfo.Units.Count; j++)
                {
                    if (GameInfo.Units[j].UnitController == tank)
                    {
                        continue;
                    }
                    float tankDistance = (points[i].position - GameInfo.Units[j].UnitController.Center).magnitude;
                    if(tankDistance < minDistance)
                    {
                        minDistance = tankDistance;
                    }
                }

                // Если рядом с точкой нет персонажей, сразу берем её
                if (minDistance > 2)
                {
                    return points[i];
                }

                // Если это точка респауна находится не меньше расстояния до других персонажей
                if(distance < minDistance)
                {
                    distance = minDistance;
                    maxDistanceIndex = i;
                }
            }
            return points[maxDistanceIndex];
        }
    }
}
