/*
 * Plays explosion effects from pools kept per type. The first Show after the static instance is
 * lost finds a controller in the scene or instantiates the resource prefab. It then fills each
 * pool's container to ten clones of its first child and wraps them in a ListIteratorBehaivor.
 * Every Show hands its position to that type's next inactive explosion.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Pools of explosions per type, built from its prefab on the first explosion of a scene, as
    /// BulletController pools bullets.
    /// </summary>
    public class ExplosionController : MonoBehaviour
    {
        public enum ExplosionType
        {
            Hit, Blast
        }

        [System.Serializable] private class Pool
        {
            public ExplosionType type;
            public Transform container;
        }

        [SerializeField] private Pool[] pools;

        private static readonly Dictionary<ExplosionType, ListIteratorBehaivor<Explosion>> items = new Dictionary<ExplosionType, ListIteratorBehaivor<Explosion>>();

        private static ExplosionController instance;

        public static void Show(ExplosionType type, Vector3 position)
        {
            // A destroyed controller compares equal to null in Unity, so the pools are rebuilt in
            // each new scene.
            if (instance == null)
            {
                instance = FindObjectOfType<ExplosionController>();
                if (instance == null)
                {
                    instance = Instantiate(Resources.Load<ExplosionController>("ExplosionController"));
                }
                // The static dictionary would otherwise keep the previous scene's destroyed
                // explosions.
                items.Clear();
                foreach (Pool pool in instance.pools)
                {
                    Default.Utils.Utils.GenerateObjects(pool.container, 10);
                    items[pool.type] = new ListIteratorBehaivor<Explosion>(pool.container.GetComponentsInChildren<Explosion>(true).ToList());
                }
            }
            // A type without a pool is ignored.
            if (items.TryGetValue(type, out ListIteratorBehaivor<Explosion> explosions))
            {
                explosions.nextInactive.Show(position);
            }
        }
    }
}
