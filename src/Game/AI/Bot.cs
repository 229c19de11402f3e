/*
 * Base for bot controllers attached to a unit. Every Init call copies a difficulty computed from
 * the player's stored statistics. Only the first call stores the unit and map and registers the
 * subclass's MoveDirection as the unit's control source, so later calls just refresh difficulty.
 * Freeze only sets a flag that subclasses read.
 */
using Default.Utils;
using Game.Unit;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Game.AI
{
	public abstract class Bot : MonoBehaviour
	{
		[SerializeField]
		protected float difficulty;

		protected bool freeze;
		protected MapInfo mapInfo;
		protected UnitObject unit;
		protected bool initialized;

		protected abstract Vector3 MoveDirection();

		public static float Difficulty
		{
			get
			{
				PlayerInfo.PlayerStatistics.ParamType Kill = PlayerInfo.PlayerStatistics.ParamType.Kill;
				PlayerInfo.PlayerStatistics.ParamType Death = PlayerInfo.PlayerStatistics.ParamType.Death;
				PlayerInfo.PlayerStatistics.ParamType Win = PlayerInfo.PlayerStatistics.ParamType.GameWon;
				PlayerInfo.PlayerStatistics.ParamType Start = PlayerInfo.PlayerStatistics.ParamType.GameStart;
				// Kill ratio and win ratio are each capped at 1, summed with ±0.1 jitter, then
				// halved and clamped. For example, 4 kills and 2 deaths give 4/4 = 1, and 3 wins
				// in 5 starts give 3/10 = 0.3, so the result is about 0.65. With all statistics at
				// zero, only the jitter remains, giving 0 to 0.05.
				float diff = (Mathf.Min(1, (float)PlayerInfo.PlayerStatistics.Get(Kill) / (PlayerInfo.PlayerStatistics.Get(Death) + 2)) + Mathf.Min(1, (float)PlayerInfo.PlayerStatistics.Get(Win) / (PlayerInfo.PlayerStatistics.Get(Start) + 5))) + Random.Range(-0.1f, 0.1f);
				diff /= 2;
				diff = Mathf.Clamp01(diff);
				return diff;
			}
		}

		public virtual void Init(UnitObject unit, MapInfo mapInfo)
		{
			difficulty = Difficulty;
			if (!initialized)
			{
				this.unit = unit;
				this.mapInfo = mapInfo;
				unit.UnitController.SetControl(MoveDirection);
				initialized = true;
			}
		}

		public virtual void Freeze(bool state)
		{
			freeze = state;
		}
	}
}
