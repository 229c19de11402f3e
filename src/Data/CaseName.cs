/*
 * Serializable name-and-ID pair that converts implicitly from a string, leaving ID at 0, and back
 * to its string name or integer ID.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Data
{
	[Serializable]
	public class CaseName
	{
		public string Name;
		public int ID;

		public static implicit operator CaseName(string value)
		{
			return new CaseName { Name = value };
		}

		public static implicit operator string(CaseName value)
		{
			return value.Name;
		}
		public static implicit operator int(CaseName value)
		{
			return value.ID;
		}
	}
}
