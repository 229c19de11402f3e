/*
 * Shield weapon that launches nothing. Prepare(true) subscribes to the owner's hit event, shows
 * the animator and starts a coroutine that drains this weapon's cooldown on every physics step.
 * When the cooldown runs out, the coroutine switches the shield off through Prepare(false).
 */
using UnityEngine;
using UnityEngine.Events;

namespace Game.Unit
{
	public class ShieldObject : WeaponObject
	{

		[SerializeField] private ShieldAnimator animator = default;
		[SerializeField] private bool ignoreHits;

		private Coroutine usageRoutine;

		void Awake()
		{
			enabled = false;
		}

		public override void Prepare(bool prepare)
		{
			base.Prepare(prepare);

			if (prepare)
			{
				WeaponController.Unit.UnitController.OnHit.AddListener(OnHit);

				if (usageRoutine != null)
					StopCoroutine(usageRoutine);
				usageRoutine = StartCoroutine(UsageRoutine());
			}
			else
			{
				WeaponController.Unit.UnitController.OnHit.RemoveListener(OnHit);

				if (usageRoutine != null)
					StopCoroutine(usageRoutine);
				usageRoutine = null;
			}

			if (animator) animator.IsShowing = prepare;
		}

		protected override void DoShoot(ShootParams shootParams, int shotIndex)
		{
		}

		void OnHit(DestroyableObject victim, DestroyableObject damager, float damage)
		{
			// While the shield is up with ignoreHits set, every positive hit on the owner is given
			// back as healing of the same amount.
			if (ignoreHits && damage > 0)
				victim.Heal(damage, victim, false);
		}

		System.Collections.IEnumerator UsageRoutine()
		{
			while (WeaponController.GetCooldown(Purpose) > Time.fixedDeltaTime)
			{
				// The drain speeds up with ComboRegenerationSpeed: at 0.5 with a 0.02 s step, 0.03
				// is removed per step, so 2 s of cooldown lasts about 1.33 s.
				WeaponController.AddCooldown(Purpose, -Time.fixedDeltaTime * (1 + Weapon.ComboRegenerationSpeed));
				yield return waitForFixedUpdate;
			}
			// Cleared first so that Prepare(false) does not try to stop the very coroutine that is
			// calling it.
			usageRoutine = null;
			Prepare(false);
		}
	}
}
