/*
 * Each shot spawns a new copy of the zone prefab at the shoot point's position and rotation
 * instead of launching bullets.
 */
using UnityEngine;

namespace Game.Unit
{
	public class ZoneWeaponObject : WeaponObject
	{

		[SerializeField] private ZoneObject damageObject = default;

		protected override void DoShoot(ShootParams shootParams, int shotIndex)
		{
			Instantiate(damageObject).Init(ShootPoint.position, ShootPoint.eulerAngles, 1, shootParams.level, Weapon, shootParams.sender);
		}
	}
}
