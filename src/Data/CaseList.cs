using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class CaseData
	{
		public string Name;
		public int ID;
		public Sprite Icon;
		/// <summary>
		/// How long a gained case takes to open.
		/// </summary>
		public int OpenHours;
	}

	public class CaseList : ScriptableObject
	{
		[SerializeField] private CaseData[] cases;

		/// <summary>
		/// The case of that name, as a reward's Value or a case row's CaseID holds it.
		/// </summary>
		public static CaseData GetCase(string name)
		{
			return Array.Find(Resources.Load<CaseList>("CaseList").cases, data => data.Name == name);
		}
	}
}
