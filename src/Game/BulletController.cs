/*
 * Keeps static pools of projectiles, one per type, and launches them on request. Init finds the
 * scene's BulletController or instantiates one from Resources, then builds a pool for each
 * configured Bullet entry from the BulletBase components under its container. After that it
 * initialises and hides every pooled bullet. The two Launch overloads take the pool's nextInactive
 * bullet and pass the call to the matching BulletBase.Launch. The static pools outlive the
 * component: OnDestroy only clears instance, so the next Init rebuilds the pools and overwrites
 * them by type.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Контроллер пуль
    /// </summary>
    public class BulletController : MonoBehaviour
    {
        [SerializeField] private Transform particlesContainer;
        
        [SerializeField] private Bullet[] bullets;

        /// <summary>
        /// The values are Bullet 0, StunningBullet 2, Shuriken 3, Unstoppable 4, Grenade 5, Molotov
        /// 6 and SlowDown 7. Unity stores serialized enum fields as these numbers, so renumbering
        /// changes existing assignments.
        /// </summary>
        public enum BulletsType
        {
            Bullet, StunningBullet = 2,
            Shuriken, Unstoppable, Grenade,
            Molotov, SlowDown
        }

        /// <summary>
        /// Тип пули
        /// </summary>
        [System.Serializable] private class Bullet
        {
            public BulletsType type;
            /// <summary>
            /// Parent whose children, inactive ones included, make up this type's pool.
            /// </summary>
            public Transform container;
        }

        /// <summary>
        /// Пулы по типам пуль
        /// </summary>
        private static readonly Dictionary<BulletsType, ListIteratorBehaivor<BulletBase>> items = new Dictionary<BulletsType, ListIteratorBehaivor<BulletBase>>();

        private static BulletController instance;

        public static void Hide()
        {
            if (items == null)
            {
                return;
            }
            
            foreach (ListIteratorBehaivor<BulletBase> item in items.Values)
            {
                foreach (BulletBase target in item.list)
                {
                    target.Hide();
                }
            }
        }

        public static void Init()
        {
            // Pools are built once per controller instance; later calls only repeat the
            // init-and-hide pass below.
            if (instance == null)
            {
                instance = FindObjectOfType<BulletController>();
                if (instance == null)
                {
                    instance = Instantiate(Resources.Load<BulletController>("BulletController"));
                }
                for (int i = 0; i < instance.bullets.Length; ++i)
                {
                    Bullet bullet = instance.bullets[i];
                    // GenerateObjects is called with a count of 30 on the container before its
                    // bullets are collected.
                    Default.Utils.Utils.GenerateObjects(bullet.container, 30);
                    ListIteratorBehaivor<BulletBase> bullets = new ListIteratorBehaivor<BulletBase>(bullet.container.GetComponentsInChildren<BulletBase>(true).ToList());
                    // A repeated type in bullets replaces the earlier pool for that type.
                    if (items.ContainsKey(bullet.type))
                    {
                        items[bullet.type] = bullets;
                    }
                    else
                    {
                        items.Add(bullet.type, bullets);
                    }
                }
            }
            // Every pooled bullet gets the particles container for its trail and starts hidden, so
            // its IsActive turns false once the trail tween ends.
            foreach (ListIteratorBehaivor<BulletBase> item in items.Values)
            {
                foreach (BulletBase target in item.list)
                {
                    target.Init(instance, instance.particlesContainer);
                    target.Hide();
                }
            }
        }

        public static BulletBase Launch(BulletsType type, Vector3 startPos, Vector3 direction, int level, int senderTeam, float speed, float range, Weapon weapon, DestroyableObject sender = null)
        {
            // Returns null for a type with no configured pool.
            if(items == null || !items.ContainsKey(type))
            {
                return null;
            }

            BulletBase launchResult = items[type].nextInactive;
            launchResult.Launch(startPos, direction, level, senderTeam, speed, range, weapon, sender);
            return launchResult;
        }

        public static BulletBase Launch(BulletsType type, Vector3 startPos, DestroyableObject target, int level, int senderTeam, float speed, float range, Weapon weapon, DestroyableObject sender = null)
        {
            if (items == null || !items.ContainsKey(type))
            {
                return null;
            }

            BulletBase launchResult = items[type].nextInactive;
            launchResult.Launch(startPos, target, level, senderTeam, speed, range, weapon, sender);
            return launchResult;
        }

        /// <summary>
        /// Clearing instance lets a later Init find or create a new controller; items keeps the old
        /// pools until then.
        /// </summary>
        private void OnDestroy()
        {
            instance = null;
        }
    }
}
