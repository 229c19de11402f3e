/*
 * Moves a pooled projectile in steps, either in a straight line or homing on a target, and damages
 * the first suitable object it crosses. BulletController picks an instance and calls one of the
 * Launch overloads, which set velocity and hand over to LaunchInit; LaunchInit resets pooled
 * state, checks the start point for an overlap, then activates the object. Each FixedUpdate
 * raycasts the coming step through CheckStepHit, which filters colliders with ColliderToTarget and
 * calls Hit. Hide deactivates the bullet at once, but IsActive stays true until the trail has
 * faded and HideTrail clears it.
 */
using DG.Tweening;
using UnityEngine;

namespace Game
{
    public class BulletBase : MonoBehaviour
    {
        [SerializeField] protected AudioClip sound;
        /// <summary>
        /// Explosion kind shown by ExplosionController at every hit point, including hits on
        /// scenery with no target.
        /// </summary>
        [SerializeField] protected ExplosionController.ExplosionType explosionType;
        [SerializeField] protected TrailRenderer trail;

        protected Vector3 velocity;
        protected int senderTeam;

        protected DestroyableObject target;
        protected bool targetFollow = false;
        /// <summary>
        /// Set by LaunchInit so that the first FixedUpdate after a launch only snaps the trail to
        /// the start point and does not move.
        /// </summary>
        protected bool firstMove = false;
        protected DestroyableObject sender;

        /// <summary>
        /// True from LaunchInit until HideTrail runs, which is trail.time * 2 seconds after Hide;
        /// Hit does nothing while it is false.
        /// </summary>
        public bool IsActive { get; protected set; }

        protected Tween hideTrailTween;

        protected float range;
        protected Vector3 startPosition;
        protected Weapon weapon;

        /// <summary>
        /// When false, Hit leaves the bullet flying, and FixedUpdate keeps moving it after a step
        /// hit.
        /// </summary>
        [SerializeField] protected bool stopOnHit = true;

        protected int level = 1;
        protected float speed = 300f;

        /// <summary>
        /// The trail is reparented under the shared particles container, so deactivating the
        /// bullet's own object in Hide does not switch the trail off.
        /// </summary>
        public virtual void Init(BulletController bulletController, Transform particlesContainer)
        {
            trail.gameObject.SetActive(false);
            trail.transform.parent = particlesContainer;
        }

        protected virtual void FixedUpdate()
        {
            if(firstMove)
            {
                firstMove = false;
                trail.transform.position = transform.position;
                return;
            }

            // A homing bullet re-aims at the target's transform position on every step, while
            // Launch aimed it at Center.
            if (targetFollow)
            {
                velocity = (target.transform.position - transform.position).normalized * speed;
            }
            // At speed 300 and a 0.02 s fixed step, one step is 6 units; with range 50 the bullet
            // hides on the ninth step, when 54 exceeds 50.
            Vector3 moveVector = velocity * Time.fixedDeltaTime;

            // On a hit with stopOnHit set, Hit has already hidden the bullet, so it stays where it
            // is.
            if (!CheckStepHit(moveVector) || !stopOnHit)
            {
                transform.position += moveVector;
                trail.transform.position = transform.position;

                if ((transform.position - startPosition).magnitude > range)
                {
                    Hide();
                }
            }
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
            // The trail keeps drawing for twice its fade time before HideTrail switches it off and
            // clears IsActive.
            hideTrailTween = DOVirtual.DelayedCall(trail.time * 2, HideTrail);
        }

        private void HideTrail()
        {
            // The tween can fire after the trail object has been destroyed; the check skips it
            // then.
            if(trail != null)
            {
                trail.gameObject.SetActive(false);
            }
            IsActive = false;
        }

        /// <summary>
        /// Straight launch; velocity is the direction scaled to speed, so the direction's length
        /// does not matter.
        /// </summary>
        public virtual void Launch(Vector3 startPos, Vector3 direction, int level, int senderTeam, float speed, float range, Weapon weapon, DestroyableObject sender = null)
        {
            this.weapon = weapon;
            targetFollow = false;
            transform.forward = direction;
            velocity = direction.normalized * speed;
            LaunchInit(startPos, level, senderTeam, speed, range, sender);
        }

        /// <summary>
        /// Homing launch; target must be non-null, because it is read here and on every
        /// FixedUpdate.
        /// </summary>
        public virtual void Launch(Vector3 startPos, DestroyableObject target, int level, int senderTeam, float speed, float range, Weapon weapon, DestroyableObject sender = null)
        {
            this.weapon = weapon;
            targetFollow = true;
            this.target = target;

            transform.LookAt(this.target.Center);
            velocity = (this.target.Center - startPos).normalized * speed;
            LaunchInit(startPos, level, senderTeam, speed, range, sender);
        }

        protected virtual void LaunchInit(Vector3 startPos, int level, int senderTeam, float speed, float range, DestroyableObject sender = null)
        {
            // Cancels the pending Hide and trail hiding left from this pooled instance's previous
            // launch.
            CancelInvoke();
            if (hideTrailTween != null)
            {
                hideTrailTween.Kill();
            }
            IsActive = true;

            this.sender = sender;
            this.speed = speed;
            this.level = level;
            this.senderTeam = senderTeam;
            this.range = range;

            startPosition = startPos;


            // Catches a launch point that already lies inside a collider, which the step raycast
            // would not report. The sender and same-team objects on layer 12 are skipped.
            Collider[] colliderInside = Physics.OverlapSphere(startPos, 0.05f, 5121);
            if (colliderInside != null && colliderInside.Length > 0)
            {
                for(int i  = 0; i < colliderInside.Length; ++i)
                {
                    var collider = colliderInside[i];
                    DestroyableObject target = collider.GetComponent<DestroyableObject>();
                    if (target == null)
                    {
                        var targetCollider = collider.GetComponent<DestroyableObjectCollider>();
                        if (targetCollider)
                        {
                            target = targetCollider.Object;
                        }
                    }
                    if (target == null || target == sender || (target.gameObject.layer == 12 && target.Team == senderTeam))
                    {
                        continue;
                    }
                    // The first remaining object is hit at the start point and the launch ends
                    // here, so the bullet is never shown and gets no lifetime timer.
                    Hit(target, startPos);
                    if (!stopOnHit)
                    {
                        // With stopOnHit false, Hit does not hide the bullet, so it is hidden
                        // here.
                        Hide();
                    }
                    return;
                }
            }

            // Lifetime cap: a bullet that neither hits anything nor passes its range is hidden
            // after 5 seconds.
            Invoke("Hide", 5f);

            transform.position = startPos;
            // Faces along the velocity, which for a homing launch points at the target's Center.
            transform.forward = velocity;

            // Clear drops the trail points left from the previous flight before the trail jumps to
            // the new start.
            trail.Clear();
            trail.transform.position = startPos;

            trail.gameObject.SetActive(true);
            gameObject.SetActive(true);
            firstMove = true;
        }

        /// <summary>
        /// Returns true only when damage was applied, which needs a non-null target and either a
        /// senderTeam of -1 or a different team. A null target, as from a wall, still shows the
        /// explosion and, with stopOnHit, hides the bullet.
        /// </summary>
        protected virtual bool Hit(DestroyableObject target, Vector3 point)
        {
            if (!IsActive)
            {
                return false;
            }

            ExplosionController.Show(explosionType, point);
            trail.transform.position = point;
            if (stopOnHit)
            {
                Hide();
            }

            if (target)
            {
                if (senderTeam == -1 || senderTeam != target.Team)
                {
                    target.Hit(weapon.GetDamage(level), sender);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Raycasts along this step's move, ignoring triggers, orders the hits with
        /// SortRaycastResult, and hits the first collider that ColliderToTarget accepts. Colliders
        /// without a DestroyableObject also count, so scenery stops the bullet through a
        /// null-target Hit.
        /// </summary>
        protected bool CheckStepHit(Vector3 moveVector)
        {
            RaycastHit[] hits = Physics.RaycastAll(transform.position, moveVector, moveVector.magnitude, 5121, QueryTriggerInteraction.Ignore);
            if (hits != null && hits.Length > 0)
            {
                Default.Utils.Utils.SortRaycastResult(hits);
                for (int i = 0; i < hits.Length; i++)
                {
                    Collider collider = hits[i].collider;
                    if (!ColliderToTarget(collider, out DestroyableObject destroyableObject))
                    {
                        continue;
                    }
                    Hit(destroyableObject, hits[i].point);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Resolves a collider to its DestroyableObject, either directly or through a
        /// DestroyableObjectCollider. It returns false for the sender and for a same-team object
        /// reached through a layer-12 collider. A layer-12 collider of another team is accepted
        /// with target set to null, so it stops the bullet without doing damage.
        /// </summary>
        protected bool ColliderToTarget(Collider collider, out DestroyableObject target)
        {
            target = collider.GetComponent<DestroyableObject>();
            if(target == null)
            {
                var targetCollider = collider.GetComponent<DestroyableObjectCollider>();
                if(targetCollider)
                {
                    target = targetCollider.Object;
                }
                if(target && collider.gameObject.layer == 12)
                {
                    if (target.Team == senderTeam) {
                        return false;
                    }
                    else
                    {
                        target = null;
                    }
                }
            }
            // A null target means scenery and is accepted.
            return target == null || target != sender;
        }
    }
}
