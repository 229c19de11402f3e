using System;
using UnityEngine;

namespace Data
{
	public class WeaponList : ScriptableObject
	{
		[SerializeField] private Weapon[] weapons;

		public static Weapon GetWeapon(int id)
		{
			return Array.Find(Resources.Load<WeaponList>("WeaponList").weapons, weapon => weapon.ID == id);
		}
	}
}
