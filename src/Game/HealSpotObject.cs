/*
 * A zone that, while active, heals every friendly object inside it by the weapon's GetDamage value
 * per second.
 */
using UnityEngine;

namespace Game
{
    public class HealSpotObject : ZoneObject
    {
        protected override bool FriendlyTarget => true;

        public override void Init()
        {
            base.Init();
        }

        private void FixedUpdate()
        {
            if (IsActive)
            {
                foreach (DestroyableObject target in targets)
                {
                    // Heal does nothing for inactive targets, and it caps health at maxHealth
                    // because overflow is not requested here.
                    target.Heal(Weapon.GetDamage(Level) * Time.deltaTime, sender);
                }
            }
        }

        public override void Die(DestroyableObject from)
        {
            base.Die(from);
            Destroy(gameObject);
        }
    }
}
