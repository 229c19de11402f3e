/*
 * Fires each shot of a burst at a fixed angle, spaced evenly across the scatter angle, so a full
 * burst fans out as a spread.
 */
using UnityEngine;

namespace Game.Unit
{
	public class ShotgunObject : WeaponObject
	{

		protected override void DoShoot(ShootParams shootParams, int shotIndex)
		{
			// With BurstVolume 5 and ScatterAngle 40, part runs 0, 0.25 … 1 and the angles come
			// out as -20, -10, 0, 10 and 20 degrees.
			float part = shotIndex / (float)(Weapon.BurstVolume - 1);
			float angle = Weapon.ScatterAngle * (part - 0.5f);
			BulletController.Launch(
				bulletsType,
				ShootPoint.position,
				ScatterDirection(WeaponController.AimDirection, angle),
				shootParams.level,
				shootParams.team,
				shootParams.bulletSpeed,
				shootParams.range,
				Weapon,
				shootParams.sender
			);
		}
	}
}
