/*
 * A zone that, while active, deals per-second damage to every enemy inside it on each physics
 * step.
 */
using UnityEngine;

namespace Game
{
    public class FireObject : ZoneObject
    {
        [SerializeField] private ParticleSystem particles;

        protected override bool EnemyTarget => true;

        private Vector2 materialOffset;

        private void FixedUpdate()
        {
            if (IsActive)
            {
                foreach (DestroyableObject target in targets)
                {
                    // Inside FixedUpdate, Time.deltaTime is the fixed step. A GetDamage of 10 at
                    // 0.02 s deals 0.2 per step, which is 10 per second.
                    target.Hit(Weapon.GetDamage(Level) * Time.deltaTime, sender);
                }
            }
        }

        /// <summary>
        /// With particles set, this stops new emission; base.Die has already queued the object's
        /// destruction.
        /// </summary>
        public override void Die(DestroyableObject from)
        {
            base.Die(from);
            if (particles)
            {
                var em = particles.emission;
                em.enabled = false;
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
