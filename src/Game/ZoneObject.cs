/*
 * A timed area on the map that tracks which DestroyableObjects stand inside its trigger and gives
 * them to subclasses in targets. The six-argument Init sets health and runs the parameterless
 * Init, which gathers material copies and clears targets. It then takes the team from sender,
 * colours the materials, stores weapon, level, lifetime and sender, and places the zone. Trigger
 * enter and exit add and remove qualifying objects and subscribe to or leave their OnDie. Update
 * counts the lifetime down and scrolls textures, and Die unsubscribes, frees the materials and
 * destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Game
{
    public class ZoneObject : DestroyableObject
    {
        /// <summary>
        /// Scroll speeds for each material, matched by index to the materials that Init gathers.
        /// </summary>
        [SerializeField] private Vector2[] uvOffsetAnimations;

        /// <summary>
        /// Raised for each object added on trigger enter.
        /// </summary>
        protected readonly UnityEvent<DestroyableObject> onNewTarget = new UnityEventDestroyableObject();

        protected Material[] AnimatedMaterials { get; private set; }

        protected Weapon Weapon { get; private set; }
        protected int Level { get; private set; }

        /// <summary>
        /// Objects inside the zone that pass the team filter; subclasses go through it on every
        /// physics step.
        /// </summary>
        protected readonly HashSet<DestroyableObject> targets = new HashSet<DestroyableObject>();

        private float time;

        protected DestroyableObject sender;

        /// <summary>
        /// Subclasses choose whom to collect: friends, enemies or both. A zone with a negative team
        /// collects everyone.
        /// </summary>
        protected virtual bool FriendlyTarget => false;
        protected virtual bool EnemyTarget => false;

        private class UnityEventDestroyableObject : UnityEvent<DestroyableObject> {}

        public override void Init()
        {
            base.Init();
            // Reading material makes copies for this object only, so tinting and scrolling affect
            // only this zone; Die destroys them.
            var renderers = GetComponentsInChildren<Renderer>();
            AnimatedMaterials = new Material[renderers.Length];
            for(int i = 0; i < AnimatedMaterials.Length; i++)
            {
                AnimatedMaterials[i] = renderers[i].material;
            }

            targets.Clear();
        }

        public virtual void Init(Vector3 position, Vector3 angle, float health, int level, Weapon weapon, DestroyableObject sender)
        {
            // maxHealth is set first because Init refills health from it, and Init runs before the
            // color loop, which needs AnimatedMaterials. sender must be non-null, and its team
            // becomes the zone's team.
            this.maxHealth = health;
            Init();
            SetTeam(sender.Team);

            for(int i = 0; i < AnimatedMaterials.Length; i++)
            {
                // TeamColors is given true when the zone shares the player's team.
                AnimatedMaterials[i].color = Data.TeamColors.GetColor(Team == GameInfo.PlayerUnit.UnitController.Team);
            }

            Weapon = weapon;
            Level = level;

            // The lifetime in seconds is the weapon's PlaceTime, counted down in Update with
            // scaled time.
            time = weapon.PlaceTime;
            this.sender = sender;
            Place(position, angle);
        }

        protected virtual void Update()
        {
            time -= Time.deltaTime;
            if (IsActive && time < 0)
            {
                Die(null);
            }

            for (int i = 0; i < uvOffsetAnimations.Length; ++i)
            {
                // Zero offsets and indexes past the material count are skipped. The scroll uses
                // unscaled time, so it keeps running while the lifetime is paused with timeScale
                // at zero.
                if (uvOffsetAnimations[i].sqrMagnitude > 0.00001f && i < AnimatedMaterials.Length)
                {
                    AnimatedMaterials[i].mainTextureOffset += uvOffsetAnimations[i] * Time.unscaledDeltaTime;
                }
            }
        }

        public override void Die(DestroyableObject from)
        {
            // The zone goes, so its targets' deaths no longer concern it.
            foreach (DestroyableObject target in targets)
            {
                target.OnDie.RemoveListener(OnTargetDie);
            }
            foreach (Material material in AnimatedMaterials)
            {
                Destroy(material);
            }
            base.Die(from);
            Destroy(gameObject);
        }

        private void OnTriggerEnter(Collider collider)
        {
            DestroyableObject target = collider.GetComponent<DestroyableObject>();
            if(target == null)
            {
                var targetCollider = collider.GetComponent<DestroyableObjectCollider>();
                if (targetCollider)
                {
                    target = targetCollider.Object;
                }
            }
            if (target)
            {

                // Example: a team-1 zone with only FriendlyTarget collects team-1 objects and
                // ignores team-2 ones; with a team below zero it collects both.
                bool friend = target.Team == Team;
                if (Team < 0 || (FriendlyTarget && friend) || (EnemyTarget && !friend))
                {
                    // Subscribing lets a target that dies while still inside be dropped from
                    // targets.
                    target.OnDie.AddListener(OnTargetDie);
                    targets.Add(target);
                    onNewTarget.Invoke(target);
                }
            }
        }

        private void OnTriggerExit(Collider collider)
        {
            DestroyableObject target = collider.GetComponent<DestroyableObject>();
            if (target == null)
            {
                var targetCollider = collider.GetComponent<DestroyableObjectCollider>();
                if (targetCollider)
                {
                    target = targetCollider.Object;
                }
            }
            if (target)
            {
                bool friend = target.Team == Team;
                // The filter matches the one on enter, so only objects that could have been added
                // are removed.
                if (Team < 0 || (FriendlyTarget && friend) || (EnemyTarget && !friend))
                {
                    target.OnDie.RemoveListener(OnTargetDie);
                    targets.Remove(target);
                }
            }
        }

        /// <summary>
        /// Removal waits a frame. A subclass going through targets can cause this death itself, as
        /// FireObject's Hit loop can, and removing the object now would change the set during that
        /// foreach and make it throw.
        /// </summary>
        private void OnTargetDie(DestroyableObject victim, DestroyableObject killer)
        {
            StartCoroutine(RemoveTargetAsync(victim));
        }

        private IEnumerator RemoveTargetAsync(DestroyableObject target)
        {
            yield return null;
            targets.Remove(target);
        }
    }
}
