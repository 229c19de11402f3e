/*
 * Returns the weapon with the given ID from the WeaponList resource, searching shields only when
 * no weapon matches, and null when neither holds it.
 */
using System;
using UnityEngine;

namespace Data
{
	public class WeaponList : ScriptableObject
	{
		[SerializeField] private Weapon[] weapons;
		[SerializeField] private Weapons.Shield[] shields;

		public static Weapon GetWeapon(int id)
		{
			WeaponList list = Resources.Load<WeaponList>("WeaponList");
			return Array.Find(list.weapons, weapon => weapon.ID == id) ?? Array.Find(list.shields, weapon => weapon.ID == id);
		}
	}
}
