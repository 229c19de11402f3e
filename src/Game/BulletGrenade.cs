/*
 * Turns the base projectile into a physics grenade: a Rigidbody carries it, collisions count
 * bounces, and it explodes on a timer, after enough bounces, or on touching an enemy. LaunchInit
 * replaces the base version entirely, so there is no start-point overlap check, no 5-second hide
 * and no per-step raycast. FixedUpdate only keeps the trail on the body. Explode either spawns a
 * damage zone or damages every object in line of sight within explosionRadius. It then calls Hit
 * with no target, which shows the explosion and, with stopOnHit, hides the grenade.
 */
using DG.Tweening;
using Game.Unit;
using UnityEngine;

namespace Game
{
	[RequireComponent(typeof(Rigidbody))]
	public class BulletGrenade : BulletBase
	{
		[SerializeField] private ZoneObject damageObject;
		/// <summary>
		/// Attached to each object that the radius explosion damages; not used when damageObject is
		/// set.
		/// </summary>
		[SerializeField] private Affector affectorPrefab;

		/// <summary>
		/// The grenade explodes once the bounce count exceeds this value. With 1, the first contact
		/// counts 1 and the second explodes; with 0, the first contact explodes.
		/// </summary>
		[SerializeField] [Range(0, 100)] private int bouncesToExplode = 1;

		[SerializeField] [Range(0, 30)] private float timeToExplode = 5;

		[SerializeField] [Range(1, 10)] private float explosionRadius = 1;

		private Rigidbody body;

		private int bouncesCount;

		protected override void LaunchInit(Vector3 startPos, int level, int senderTeam, float speed, float range, DestroyableObject sender = null)
		{
			body = GetComponent<Rigidbody>();
			bouncesCount = 0;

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

			// Timer fallback; Explode cancels it when a contact sets off the blast earlier.
			Invoke("Explode", timeToExplode);

			transform.position = startPos;
			transform.rotation = Random.rotation;
			// Launch set velocity before this call; from here the body moves the grenade, not
			// FixedUpdate.
			body.velocity = velocity;
			// Random.Range with int arguments excludes the maximum, so each axis gets a value from
			// -90 to 89.
			body.angularVelocity = new Vector3(Random.Range(-90, 90), Random.Range(-90, 90), Random.Range(-90, 90));

			trail.Clear();
			trail.transform.position = startPos;

			trail.gameObject.SetActive(true);
			gameObject.SetActive(true);
			firstMove = true;
		}

		protected override void FixedUpdate()
		{
			trail.transform.position = transform.position;
		}

		private void OnCollisionEnter(Collision collision)
		{
			if(!IsActive)
            {
				return;
            }
			DestroyableObject collisionDestroyableObject = collision.gameObject.GetComponent<DestroyableObject>();
			if(collisionDestroyableObject == null)
            {
				var targetCollider = collision.gameObject.GetComponent<DestroyableObjectCollider>();
				if (targetCollider)
				{
					collisionDestroyableObject = targetCollider.Object;
				}
			}
			// Contacts with the sender, such as at the throw, do not count as bounces.
			if (collisionDestroyableObject == null || collisionDestroyableObject != sender)
            {
				++bouncesCount;
            }
			if (bouncesCount > bouncesToExplode || (collisionDestroyableObject && collisionDestroyableObject != sender && (senderTeam == -1 || senderTeam != collisionDestroyableObject.Team)))
			{
				Explode();
			}
		}

		protected virtual void Explode()
		{
			CancelInvoke();

			if (damageObject)
			{
				// The zone gets health 1 and takes its team from sender, so this path needs a
				// non-null sender.
				Instantiate(damageObject, transform.position, Quaternion.identity).Init(transform.position, Vector3.zero, 1, level, weapon, sender);

				Hit(null, transform.position);
			}
			else
			{
				var colliders = Physics.OverlapSphere(transform.position, explosionRadius, 5121);
				for(int i = 0; i < colliders.Length; ++i)
                {
					// An object counts only when a ray toward its closest point hits it first, so
					// anything between the blast and the object blocks the damage.
					if(Physics.Raycast(transform.position, colliders[i].ClosestPoint(transform.position) - transform.position, out RaycastHit hit, explosionRadius, 5121)
						&& hit.collider == colliders[i])
                    {
						if(ColliderToTarget(colliders[i], out DestroyableObject target))
                        {
							// Unlike BulletBase.Hit, a senderTeam of -1 gets no exception here:
							// only objects whose team value differs are damaged.
							if(target != null && target.Team != senderTeam)
                            {
								target.Hit(weapon.GetDamage(level), sender);
								if(affectorPrefab)
                                {
									Instantiate(affectorPrefab, target.transform).Init(target, level, weapon, sender);
								}
							}
						}
                    }
                }
				Hit(null, transform.position);
			}
		}
	}
}
