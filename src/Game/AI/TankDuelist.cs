/*
 * Drives a tank bot in a duel. Each LateUpdate advances timers, picks a visible enemy to aim at,
 * and re-chooses a behavior from its own and the target's health. That behavior becomes a move
 * point through StaticNavigation, the tank steers along a NavMesh path toward it, and it fires the
 * basic weapon. Health changes on either side shorten the behavior timer, so sharp swings bring
 * the next decision forward. Init must run first; ReInit resets the state and enables movement
 * through a one-second delayed call.
 */
using System.Collections.Generic;
using DG.Tweening;
using Game.Unit;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

namespace Game.AI
{
	public class TankDuelist : Bot
	{
		public enum DuelistBehavior
		{
			AggresiveAttack,
			SnipeShooting,
			SemiAttack,
			MoveAndAttack,
			MoveAround,
			Stay,
			MoveFree,
			RandomyRun,
			FastRun,
			HealthRun
		}

		[SerializeField] private float seekDistance = 50;
		/// <summary>
		/// Shoot does nothing while the last known target position is farther away than this.
		/// </summary>
		[SerializeField] private float attackDistance = 25;
		int[] technologies;

		private Vector3 _movePoint;
		private Vector2 _inputVector;
		private float _nearSpeedKoef;
		/// <summary>
		/// Per-behavior speed cap; Move scales the input by the smaller of this and the slowdown
		/// near the move point.
		/// </summary>
		private float _normalSpeedKoef;
		private bool _stopped;

		private StaticNavigation navigation;


		private float _checkAttackTargetTimer;
		private float _checkBehaviorTimer;
		private float _checkMoveTimer;
		/// <summary>
		/// Seconds since this unit was last hit; the OnHit listener added in Init resets it to 0.
		/// </summary>
		private float _hitTime;
		/// <summary>
		/// Seconds since a target was last held; several behaviors use _lastTargetPosition only
		/// while this is under 3 or 5.
		/// </summary>
		private float _lastTargetTime;
		private DestroyableObject _currentAttackTarget;
		private Vector3 _lastTargetPosition;
		private DuelistBehavior _behaviorState;
		private float _lastTargetHealth;
		private float _lastMyHealth;
		private float _mainShootDelay;
		private float _brakeInput;
		private float _frameTime;
		/// <summary>
		/// Set by LockMind; while true, CheckBehavior is not consulted.
		/// </summary>
		private bool _lockedState;
		private bool _lockedShoot;

		private void ReInit()
		{
			_inputVector = Vector2.zero;
			_nearSpeedKoef = 1;
			_normalSpeedKoef = 0.7f;
			_checkAttackTargetTimer = 1;
			_checkBehaviorTimer = 0;
			_lastTargetHealth = 1;
			_currentAttackTarget = null;
			_mainShootDelay = 3;
			_behaviorState = DuelistBehavior.Stay;
			_lastMyHealth = 1;
			_stopped = true;
			_hitTime = 1;
			_lastTargetTime = 5;
			_checkMoveTimer = 1;
			// Movement stays off through _stopped until this call fires one second later.
			DOVirtual.DelayedCall(1, StartAction);
		}

		public void LockMind(DuelistBehavior state, bool lockedShoot)
		{
			_behaviorState = state;
			_lockedShoot = lockedShoot;
			_lockedState = true;
			if (lockedShoot)
			{
				// With shooting locked, no new target is picked, so firing stops once
				// _lastTargetTime exceeds 1.
				_currentAttackTarget = null;
			}
		}

		public void UnLockMind()
		{
			_lockedState = false;
			_lockedShoot = false;
		}

		public override void Init(UnitObject unit, MapInfo mapInfo)
		{
			if (!initialized)
			{
				// The listener is added only on the first Init, so repeated calls do not stack
				// listeners.
				unit.UnitController.OnHit.AddListener((target, from, damage) => _hitTime = 0);
			}
			base.Init(unit, mapInfo);
			navigation = mapInfo.Navigation;
			ReInit();
		}

		private void LateUpdate()
		{
			if (freeze || !unit.UnitController.IsActive)
			{
				return;
			}
			_frameTime = Time.deltaTime;
			_hitTime += _frameTime;
			_checkBehaviorTimer -= _frameTime;
			_checkMoveTimer -= _frameTime;
			_mainShootDelay -= _frameTime;

			float distToPoint = (transform.position - _movePoint).magnitude;
			// Within 20 units of the move point, a new point is chosen every frame instead of
			// waiting for _checkMoveTimer.
			if (distToPoint < 20 && _behaviorState != DuelistBehavior.Stay)
			{
				CheckMoveTarget();
			}

			_checkAttackTargetTimer -= _frameTime;
			if (!_lockedShoot && _checkAttackTargetTimer < 0)
			{
				_currentAttackTarget = GetAttackTarget();
				if (_currentAttackTarget != null)
				{
					// When no target is found, the timer stays negative and the search repeats
					// every frame; a found target is kept for one second.
					_checkAttackTargetTimer = 1;
				}
			}

			if (_currentAttackTarget != null)
			{
				_lastTargetPosition = _currentAttackTarget.Center;
				if (Mathf.Abs(_lastTargetHealth - _currentAttackTarget.HealthAmount) > 0.005f)
				{
					// Target damage brings the next behavior check forward. For example, a drop
					// from 0.8 to 0.6 removes 0.2·20 = 4 seconds from the timer.
					_checkBehaviorTimer -= Mathf.Abs(_lastTargetHealth - _currentAttackTarget.HealthAmount) * 20;
				}
				_lastTargetHealth = _currentAttackTarget.HealthAmount;
				_lastTargetTime = 0;
			}
			else
			{
				_lastTargetTime += _frameTime;
			}

			unit.WeaponController.Target = _currentAttackTarget ? _currentAttackTarget.transform : null;

			if (Mathf.Abs(_lastMyHealth - unit.UnitController.HealthAmount) > 0.005f)
			{
				_checkBehaviorTimer -= Mathf.Abs(_lastMyHealth - unit.UnitController.HealthAmount) * 20;
			}
			_lastMyHealth = unit.UnitController.HealthAmount;

			if (!_lockedState && _checkBehaviorTimer < 0)
			{
				DuelistBehavior old = _behaviorState;
				_behaviorState = CheckBehavior();
				if (old != _behaviorState)
				{
					// A changed behavior zeroes the move timer, so CheckMoveTarget runs this same
					// frame.
					_checkMoveTimer = 0;
				}
				// Stay is re-evaluated after 2 seconds and other behaviors after 12, less any
				// health-driven reductions.
				if (_behaviorState != DuelistBehavior.Stay)
					_checkBehaviorTimer = 12;
				else
				{
					_checkBehaviorTimer = 2;
				}
			}


			if (_checkMoveTimer <= 0)
			{
				CheckMoveTarget();
			}

			if (!_stopped)
			{
				Move();
			}
			// Fires only if a target was held within the last second and the shot delay has run
			// out.
			if (_lastTargetTime <= 1 && _mainShootDelay <= 0)
			{
				Shoot();
			}
		}

		protected override Vector3 MoveDirection()
		{
			if (freeze)
				return Vector3.zero;
			// Only input longer than 1 is normalized, so the reduced speeds set by Move are kept.
			if (_inputVector.sqrMagnitude > 1)
				_inputVector.Normalize();
			return _inputVector;
		}

		private void Move()
		{
			NavMeshPath path = new NavMeshPath();
			// Without a path of at least two corners, the input is zeroed.
			if (!NavMesh.CalculatePath(transform.position, _movePoint, 1, path) ||
				path.corners.Length < 2)
			{
				_inputVector.x = 0;
				_inputVector.y = 0;
				return;
			}

			float distToPoint = (transform.position - _movePoint).magnitude;

			if (distToPoint < 20)
			{
				// This slowdown is (dist − 3)/12. At 15 units it reaches 1, at 9 units 0.5, and at
				// 3 units or less 0. Above 15 units it exceeds 1, and the cap in the next step
				// limits it.
				_nearSpeedKoef = (distToPoint - 3) / (20 - 8);
				if (_nearSpeedKoef < 0)
				{
					_nearSpeedKoef = 0;
				}
			}
			else
			{
				_nearSpeedKoef = 1;
			}
			Vector3 normalized = (path.corners[1] - transform.position).normalized * Mathf.Min(_nearSpeedKoef, _normalSpeedKoef);

			// Input x takes the world z component and input y the negated world x of the direction
			// toward the next path corner.
			_inputVector.x = normalized.z;
			_inputVector.y = -normalized.x;
		}

		private void Shoot()
		{
			float distToTarget = (transform.position - _lastTargetPosition).magnitude;
			if (distToTarget > attackDistance)
			{
				return;
			}
			unit.WeaponController.Shoot(Weapon.Purpose.Basic, Vector3.zero);

			// The delay is ShotDuration × 1.5 at difficulty 0, falling to ShotDuration × 1.0 at
			// difficulty 1.
			_mainShootDelay = unit.GetWeapon(Weapon.Purpose.Basic).ShotDuration * (1.5f - 0.5f * difficulty);
		}

		private void StartAction()
		{
			_stopped = false;
		}

		public DestroyableObject GetAttackTarget()
		{
			List<UnitObject> targets = VisibilityController.GetPersonalVisible(unit);
			if (targets.Count > 0)
			{
				float maxCoef = 10000;
				int index = 0;
				for (int i = 0; i < targets.Count; i++)
				{
					if (!targets[i].UnitController.IsActive)
						continue;
					Vector3 dist = (targets[i].UnitController.Center - unit.UnitController.Center);
					Vector3 direction = unit.WeaponController.GetTargetPosition() - unit.UnitController.Center;
					// The score is distance times the dot of the offset with the aim direction,
					// and the lowest score wins. A unit behind the aim scores negative; for
					// example, 10 units straight back with an aim offset of 5 scores 10·(−50) =
					// −500.
					float coef = dist.magnitude * Vector3.Dot(dist, direction);

					if (coef < maxCoef)
					{
						maxCoef = coef;
						index = i;
					}
				}
				// If no active unit scored under 10000, index stays 0, and that unit is checked
				// again here.
				if (!targets[index].UnitController.IsActive)
					return null;
				return targets[index].UnitController;
			}
			return null;
		}

		private float BehaviorCalculate()
		{
			// The score is own health minus target health, or minus 0.7 with no target, less up to
			// 0.2 for a hit within the last second. For example, own 0.6, target 0.9 and a hit 0.5
			// s ago give 0.6 − 0.9 − 0.1 = −0.4.
			float t = 0f;

			t += unit.UnitController.HealthAmount;

			if (_currentAttackTarget != null)
			{
				t -= _lastTargetHealth;
			}
			else
			{
				t -= 0.7f;
			}

			if (_hitTime < 1)
			{
				t -= (1 - _hitTime) / 5f;
			}

			return t;
		}

		private DuelistBehavior CheckBehavior()
		{
			float value = BehaviorCalculate();
			// && binds tighter than ||, so HealthRun follows either a score below −0.55 or own
			// health under 0.3 while the target is above 0.3. A score of −0.4 instead reaches the
			// next branch, where FastRun and RandomyRun are equally likely.
			if (value < -0.55f || unit.UnitController.HealthAmount < 0.3f && _lastTargetHealth > 0.3f)
			{
				return DuelistBehavior.HealthRun;
			}
			if (value < -0.2f)
			{
				if (Random.value > 0.5f)
					return DuelistBehavior.FastRun;
				return DuelistBehavior.RandomyRun;
			}
			// A near-even score with a health gap over 0.15 has a 25% chance of repositioning. Of
			// those moves, 38% are MoveFree, 7% Stay and 55% MoveAround; a positive score adds a
			// further random test that can fall through.
			if (value < 0.3f && Mathf.Abs(unit.UnitController.HealthAmount - _lastTargetHealth) > 0.15f)
			{
				if (Random.value > 0.75f)
				{
					if (value <= 0 || Random.Range(value, 0.3f) < Random.Range(0, 0.3f))
					{
						float p = Random.value;
						if (p < 0.38f)
							return DuelistBehavior.MoveFree;
						if (p < 0.45f)
							return DuelistBehavior.Stay;
						return DuelistBehavior.MoveAround;
					}
				}
			}

			bool has = _currentAttackTarget != null;

			if (value < 0.7f)
			{
				if (has && unit.UnitController.HealthAmount > 0.8f)
				{
					float dist = (unit.UnitController.Center - _currentAttackTarget.Center).magnitude;
					// Beyond 30 units, the snipe chance grows with distance; at 80 units,
					// Range(30, 130) < 80 holds half the time.
					if (dist > 30 && Random.Range(30f, 130f) < dist)
					{
						return DuelistBehavior.SnipeShooting;
					}
				}
				if (Random.value > 0.5f)
				{
					return DuelistBehavior.SemiAttack;
				}

				return DuelistBehavior.MoveAndAttack;
			}
			// Scores of 0.7 or more always attack, with SemiAttack when a target is held.
			if(has)
				return DuelistBehavior.SemiAttack;
			return DuelistBehavior.AggresiveAttack;
		}


		private void CheckMoveTarget()
		{
			switch (_behaviorState)
			{
				case DuelistBehavior.Stay:
					_movePoint = transform.position;
					_checkMoveTimer = 1;
					break;
				case DuelistBehavior.AggresiveAttack:
					_normalSpeedKoef = 1;
					_movePoint = _lastTargetPosition;
					_checkMoveTimer = 1;
					break;
				case DuelistBehavior.SnipeShooting:
					_movePoint = _lastTargetTime < 3f ? _lastTargetPosition : transform.position;
					_checkMoveTimer = 1;
					break;
				case DuelistBehavior.HealthRun:
					_normalSpeedKoef = 1;
					// HealthRun is rewritten to FastRun and handled by the recursive call, so the
					// stored state no longer reads HealthRun.
					_behaviorState = DuelistBehavior.FastRun;
					CheckMoveTarget();
					break;
				case DuelistBehavior.FastRun:
					_normalSpeedKoef = 1;
					Vector3 direction;
					// The tank flees from the last target position if it was seen within 5
					// seconds, otherwise from the map center. A recommended dot of 0.7 favours
					// points nearly straight away, while RandomyRun's 0.55 allows wider angles.
					if (_lastTargetTime < 5)
					{
						direction = (transform.position - _lastTargetPosition);
					}
					else
					{
						direction = (transform.position - navigation.Center.position);
					}
					// GetFreePoint returns the current position if no point 20 to 80 units away is
					// reachable in a straight line.
					direction = navigation.GetFreePoint(transform.position, 20, 80, direction, 0.7f);
					_movePoint = direction;
					_checkMoveTimer = 10;
					break;
				case DuelistBehavior.RandomyRun:
					_normalSpeedKoef = 1;
					if (_lastTargetTime < 5)
					{
						direction = (transform.position - _lastTargetPosition);
					}
					else
					{
						direction = (transform.position - navigation.Center.position);
					}
					direction = navigation.GetFreePoint(transform.position, 20, 80, direction, 0.55f);
					_movePoint = direction;
					_checkMoveTimer = 10;
					break;
				case DuelistBehavior.MoveFree:
					_normalSpeedKoef = 0.75f;
					direction = navigation.GetFreePoint(transform.position, 20, 80, transform.forward, Random.Range(0.4f, 0.9f));
					_movePoint = direction;
					_checkMoveTimer = 10;
					break;
				case DuelistBehavior.MoveAround:
					_normalSpeedKoef = 0.75f;
					direction = navigation.GetRound(transform.position, 20, 200, transform.forward, 0.75f);
					_movePoint = direction;
					_checkMoveTimer = 10;
					break;
				case DuelistBehavior.MoveAndAttack:
					// Speed ranges from 0.6 at difficulty 0 to 1.0 at difficulty 1.
					_normalSpeedKoef = 0.6f + 0.4f * difficulty;
					if (_lastTargetTime < 5)
					{
						direction = (_lastTargetPosition - transform.position);
					}
					else
					{
						direction = (navigation.Center.position - transform.position);
					}
					// Picks from the ring sets within 200 units, heading toward the target or the
					// map center.
					direction = navigation.GetRound(transform.position, 20, 200, direction, 0.65f);
					_movePoint = direction;
					_checkMoveTimer = 10;
					break;
				case DuelistBehavior.SemiAttack:
					_normalSpeedKoef = 0.6f + 0.4f * difficulty;
					if (_lastTargetTime < 5)
					{
						direction = (_lastTargetPosition - transform.position);
					}
					else
					{
						direction = (navigation.Center.position - transform.position);
					}
					direction = navigation.GetFreePoint(transform.position, 20, 80, direction, 0.4f);
					_movePoint = direction;
					_checkMoveTimer = 10;
					break;
			}
		}
	}
}
