/*
 * A projectile that, after a hit that applied damage, attaches a new affector as a child of the
 * struck object and initialises it with the bullet's level, weapon and sender.
 */
using UnityEngine;
using Game.Unit;

namespace Game
{
    public class BulletWithAffector : BulletBase
    {
        [SerializeField] private Affector affectorPrefab;

        protected override bool Hit(DestroyableObject target, Vector3 point)
        {
            bool result = base.Hit(target, point);
            if (result)
            {
                Instantiate(affectorPrefab, target.transform).Init(target, level, weapon, sender);
            }
            return result;
        }
    }
}
