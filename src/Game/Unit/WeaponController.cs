using System.Collections.Generic;
using UnityEngine;

namespace Game.Unit
{
	/// <summary>
	/// The unit's weapon objects, one per purpose in Weapon.Purpose order. Each purpose has a charge
	/// that refills at its weapon's ComboRegenerationSpeed per second up to GetComboMax; a shot
	/// spends one.
	/// </summary>
	public class WeaponController : MonoBehaviour
	{
		[SerializeField] private WeaponObject[] weaponObjects;

		private readonly Dictionary<Weapon.Purpose, Weapon> weapons = new Dictionary<Weapon.Purpose, Weapon>();
		private float[] charges;

		public UnitObject Unit => GetComponent<UnitObject>();
		public Transform Target { get; set; }
		public Vector3 AimDirection { get; private set; }
		public Dictionary<Weapon.Purpose, Weapon> Weapons => weapons;

		private void Awake()
		{
			charges = new float[weaponObjects.Length];
			for (int i = 0; i < weaponObjects.Length; i++)
			{
				weaponObjects[i].Init((Weapon.Purpose)i);
				weaponObjects[i].Init(this);
				weapons[(Weapon.Purpose)i] = weaponObjects[i].Weapon;
			}
		}

		private void Start()
		{
			// Full charges once the unit's level is known.
			for (int i = 0; i < charges.Length; i++)
			{
				charges[i] = weapons[(Weapon.Purpose)i].GetComboMax(Unit.Level);
			}
		}

		private void Update()
		{
			for (int i = 0; i < charges.Length; i++)
			{
				Weapon weapon = weapons[(Weapon.Purpose)i];
				charges[i] = Mathf.Min(charges[i] + weapon.ComboRegenerationSpeed * Time.deltaTime, weapon.GetComboMax(Unit.Level));
			}
		}

		public float GetCooldown(Weapon.Purpose purpose)
		{
			return charges[(int)purpose];
		}

		public void AddCooldown(Weapon.Purpose purpose, float value)
		{
			charges[(int)purpose] += value;
		}

		/// <summary>
		/// The target's position, else a point ahead of the unit.
		/// </summary>
		public Vector3 GetTargetPosition()
		{
			return Target ? Target.position : transform.position + transform.forward * 10;
		}

		/// <summary>
		/// With a charge of one or more, spends it and fires the weapon of that purpose along
		/// direction. A zero direction aims level at the target, or ahead without one.
		/// </summary>
		public void Shoot(Weapon.Purpose purpose, Vector3 direction)
		{
			if (charges[(int)purpose] < 1)
			{
				return;
			}
			charges[(int)purpose] -= 1;
			WeaponObject weaponObject = weaponObjects[(int)purpose];
			if (direction == Vector3.zero)
			{
				direction = GetTargetPosition() - weaponObject.ShootPoint.position;
				direction.y = 0;
			}
			AimDirection = direction.normalized;
			weaponObject.Prepare(true);
			weaponObject.Shoot(Unit.UnitController, Unit.UnitController.Team, Unit.Params);
		}
	}
}
