/*
 * Base weapon component. Both Init overloads set the purpose and the controller, and Shoot needs
 * the controller. Shoot starts one burst coroutine that waits out BurstDelay and then runs
 * BurstVolume shots. For each shot it raises OnShootStart, waits AimDelay, calls the virtual
 * DoShoot and the effects, waits until ShotDuration has passed, and raises OnShootFinish.
 * Subclasses change only how a single shot is produced.
 */
using UnityEngine;
using UnityEngine.Events;
using Dordevel;

namespace Game.Unit
{
	public class WeaponObject : MonoBehaviour
	{

		public Transform ShootPoint;

		[SerializeField] private int id = default;
		[SerializeField] protected BulletController.BulletsType bulletsType = default;
		[SerializeField] protected Explosion shootEffect = default;
		[SerializeField] protected AudioClip sound = default;

		private Weapon weapon;

		public int Id => id;
		/// <summary>
		/// Looked up by id on first access and then cached for the rest of the component's life.
		/// </summary>
		public Weapon Weapon
		{
			get
			{
				if (weapon == null)
					weapon = Data.WeaponList.GetWeapon(Id);
				return weapon;
			}
		}
		protected Weapon.Purpose Purpose { get; private set; }
		protected WeaponController WeaponController { get; private set; }

		public readonly UnityEvent OnPrepare = new UnityEvent();
		public readonly UnityEvent OnBurstStart = new UnityEvent();
		public readonly UnityEvent OnShootStart = new UnityEvent();
		public readonly UnityEvent OnShootFinish = new UnityEvent();
		protected readonly YieldInstruction waitForFixedUpdate = new WaitForFixedUpdate();

		private Coroutine shootRoutine;

		public void Init(Weapon.Purpose purpose)
		{
			Purpose = purpose;
		}

		public void Init(WeaponController weaponController)
		{
			WeaponController = weaponController;
		}

		public virtual void Prepare(bool prepare)
		{
			if (prepare) OnPrepare.Invoke();
		}

		public void Shoot(DestroyableObject sender, int team, UnitParams unitParams = null)
		{
			// Only one burst runs at a time, so a Shoot call made during a burst is dropped rather
			// than queued.
			if (shootRoutine != null)
				return;
			var shootParams = new ShootParams(sender, Weapon, unitParams, team, WeaponController.Unit.Level);
			shootRoutine = StartCoroutine(ShootRoutine(shootParams));
		}

		/// <summary>
		/// All waits are measured against Time.fixedTime and step one FixedUpdate at a time, so
		/// each delay is rounded up to whole physics steps.
		/// </summary>
		System.Collections.IEnumerator ShootRoutine(ShootParams shootParams)
		{
			float burstTime = Time.fixedTime + Weapon.BurstDelay;
			while (Time.fixedTime < burstTime)
				yield return waitForFixedUpdate;

			for (int shotIndex = 0; shotIndex < Weapon.BurstVolume; shotIndex++)
			{
				OnShootStart.Invoke();
				// Both deadlines start from the shot's start. With AimDelay 0.1 and ShotDuration
				// 0.3, the shot fires at +0.1 and the next shot starts at +0.3. If AimDelay is the
				// larger value, the second wait ends at once.
				float shotTime = Time.fixedTime + Weapon.AimDelay;
				float shotFinishTime = Time.fixedTime + Weapon.ShotDuration;
				while (Time.fixedTime < shotTime)
					yield return waitForFixedUpdate;
				DoShoot(shootParams, shotIndex);
				DoShootEffect(shootParams);
				while (Time.fixedTime < shotFinishTime)
					yield return waitForFixedUpdate;
				OnShootFinish.Invoke();
			}
			shootRoutine = null;
		}

		protected virtual void DoShoot(ShootParams shootParams, int shotIndex)
		{
			// Random spread: a ScatterAngle of 10 gives a uniform angle between -5 and 5 degrees
			// for each shot.
			float halfAngle = Weapon.ScatterAngle * 0.5f;
			float angle = UnityEngine.Random.Range(-halfAngle, halfAngle);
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

		protected virtual void DoShootEffect(ShootParams shootParams)
		{
			if (sound)
				SoundManager.Play(sound, ShootPoint.position, false);
			if (shootEffect)
				shootEffect.Show(ShootPoint.transform, true);
		}

		/// <summary>
		/// Rotates only about the world Y axis, so scatter never tilts the shot up or down.
		/// </summary>
		protected static Vector3 ScatterDirection(Vector3 direction, float angle)
		{
			return Quaternion.Euler(0, angle, 0) * direction;
		}

		/// <summary>
		/// Snapshot of bullet speed, range, team and level taken when Shoot is called, so the whole
		/// burst uses the same values.
		/// </summary>
		protected class ShootParams
		{

			public readonly DestroyableObject sender;
			public readonly float bulletSpeed;
			public readonly float range;
			public readonly int team;
			public readonly int level;

			public ShootParams(DestroyableObject sender, Weapon weapon, UnitParams unitParams, int team, int level)
			{
				this.sender = sender;
				bulletSpeed = weapon.BulletSpeed;
				range = weapon.Range;
				// Unit level and the Range modifier apply only when unitParams is given. Without
				// it, the level is 1 and the weapon's base range is used.
				if (unitParams != null)
				{
					this.level = level;
					range = unitParams.Modify(range, UnitParams.ParamType.Range);
				}
				else
					this.level = 1;
				this.team = team;
			}
		}
	}
}
