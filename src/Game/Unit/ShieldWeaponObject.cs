/*
 * Each shot places a new copy of the Shield weapon's shield at the shoot point's position and
 * rotation, with the weapon's health and time, instead of launching bullets.
 */
using UnityEngine;

namespace Game.Unit
{
	public class ShieldWeaponObject : WeaponObject
	{

		protected override void DoShoot(ShootParams shootParams, int shotIndex)
		{
			var shield = (Weapons.Shield)Weapon;
			Game.ShieldObject shieldObject = Instantiate(shield.Object);
			// The shield's colours read its team, so the team is set before Init.
			shieldObject.SetTeam(shootParams.team);
			shieldObject.Init(ShootPoint.position, ShootPoint.eulerAngles, shield.Health, shield.Time, WeaponController.Unit);
		}
	}
}
