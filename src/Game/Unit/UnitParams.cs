using System;
using UnityEngine;

namespace Game.Unit
{
	/// <summary>
	/// The unit's multipliers of weapon stats, one per ParamType.
	/// </summary>
	[Serializable]
	public class UnitParams
	{
		public enum ParamType
		{
			Range
		}

		[SerializeField] private float[] multipliers = { 1 };

		public float Modify(float value, ParamType type)
		{
			return value * multipliers[(int)type];
		}
	}
}
