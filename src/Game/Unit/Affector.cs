using UnityEngine;

namespace Game.Unit
{
	/// <summary>
	/// An effect on a unit that an affecting weapon hit: it scales the unit's speed by speedFactor
	/// for the weapon's affect time at the shot's level, then it is gone.
	/// </summary>
	public class Affector : MonoBehaviour
	{
		[SerializeField] private float speedFactor = 0.5f;

		private UnitPhysics physics;

		public void Init(DestroyableObject target, int level, Weapon weapon, DestroyableObject sender)
		{
			physics = target.GetComponent<UnitPhysics>();
			if (physics)
			{
				physics.SpeedFactor *= speedFactor;
			}
			Invoke("Remove", weapon.GetAffectTime(level));
		}

		private void Remove()
		{
			Destroy(gameObject);
		}

		private void OnDestroy()
		{
			if (physics)
			{
				physics.SpeedFactor /= speedFactor;
			}
		}
	}
}
