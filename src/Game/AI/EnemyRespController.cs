/*
 * Serializable data for survival waves: each wave has a time and, per vehicle prefab, a minimum
 * and maximum count and its allowed spawn points.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Game.AI
{
	public class EnemyRespController : MonoBehaviour
	{
		[System.Serializable]
		public class SurvivalWave
		{
			public EnemyRespCount[] EnemyResp;
			public float Time;
		}

		[System.Serializable]
		public class EnemyRespCount
		{
			public int MinCount;
			public int MaxCount;
			public GameObject Vehicles;
			public EnemyRespPoint[] RespPoints;
		}
	}
}
