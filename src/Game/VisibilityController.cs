/*
 * Static tracker of which enemy units each unit and each team can see. Start registers the units
 * and their teams, then runs a coroutine on a hidden helper object that rebuilds every list every
 * 0.1 s. The getters hand out the same list objects, which are cleared and refilled in place, so a
 * held reference always shows the latest check. Stop halts the updates, and Reset empties all
 * tables.
 */
using System.Collections.Generic;
using Default.Utils;
using Game.Unit;
using UnityEngine;

namespace Game
{
	public static class VisibilityController
	{
		private static readonly Dictionary<UnitObject, List<UnitObject>> personalVisibility =
			new Dictionary<UnitObject, List<UnitObject>>();

		private static readonly Dictionary<int, List<UnitObject>> teamVisibility =
			new Dictionary<int, List<UnitObject>>();

		private static readonly List<int> teamsID = new List<int>();
		private static readonly Vector3 upForRaycast = new Vector3(0, 0.1f, 0);
		private const float maxVisibleDistance = 50;
		private static List<UnitObject> tanks;

		private static EmptyBehaviour emptyBehaviour;

		public static void Start(List<UnitObject> tanks)
		{
			// Reset comes first because Dictionary.Add would throw on units already registered by
			// an earlier Start.
			Reset();
			VisibilityController.tanks = tanks;
			for (int i = 0; i < tanks.Count; i++)
			{
				personalVisibility.Add(tanks[i], new List<UnitObject>());
				if (!teamVisibility.ContainsKey(tanks[i].UnitController.Team))
				{
					teamVisibility.Add(tanks[i].UnitController.Team, new List<UnitObject>());
					teamsID.Add(tanks[i].UnitController.Team);
				}
			}

			// The helper object is created once and reused. Stopping its coroutines keeps a single
			// Checker loop running after repeated Starts.
			if (emptyBehaviour != null)
				emptyBehaviour.StopAllCoroutines();
			else
				emptyBehaviour = new GameObject("VisibilityControllerChecker").AddComponent<EmptyBehaviour>();
			emptyBehaviour.StartCoroutine(Checker());
		}

		public static void Stop()
		{
			// Requires Start to have run, since the helper object is created there.
			emptyBehaviour.StopAllCoroutines();
		}

		public static void Reset()
		{
			personalVisibility.Clear();
			teamVisibility.Clear();
			teamsID.Clear();
		}

		private static System.Collections.IEnumerator Checker()
		{
			var delay = new WaitForSeconds(.1f);
			while (true)
			{
				Check();
				yield return delay;
			}
		}

		private static void Check()
		{
			// Team lists are cleared before the unit loop, because each team's list is the union
			// built up from its members' rows below.
			for (int index = 0; index < teamsID.Count; index++)
			{
				teamVisibility[teamsID[index]].Clear();
			}

			for (int i = 0; i < tanks.Count; i++)
			{
				List<UnitObject> personalVisibilityRow;
				if (personalVisibility.TryGetValue(tanks[i], out personalVisibilityRow))
				{
					personalVisibilityRow.Clear();
				}
				else
				{
					personalVisibility[tanks[i]] = personalVisibilityRow = new List<UnitObject>();
				}

				for (int j = 0; j < tanks.Count; j++)
				{
					// Units on the same team never enter each other's lists, and neither does a
					// unit itself.
					if (tanks[i] == tanks[j] || tanks[i].UnitController.Team == tanks[j].UnitController.Team) continue;
					if (CheckVisibleRaycast(tanks[i], tanks[j]))
					{
						// An enemy counts as seen if it is visible, or if both units share any
						// hide collider, such as standing in the same cover.
						if (tanks[j].UnitController.IsVisible ||
							tanks[j].UnitController.HideColliders.Overlaps(tanks[i].UnitController.HideColliders))
						{
							personalVisibilityRow.Add(tanks[j]);

							// The Contains check stops an enemy from being listed twice when
							// several teammates see it.
							if (!teamVisibility[tanks[i].UnitController.Team].Contains(tanks[j]))
							{
								teamVisibility[tanks[i].UnitController.Team].Add(tanks[j]);
							}
						}
					}
				}
			}
		}

		private static bool CheckVisibleNavMesh(UnitObject from, UnitObject to)
		{
			var path = new UnityEngine.AI.NavMeshPath();
			if (UnityEngine.AI.NavMesh.CalculatePath(@from.transform.position, to.transform.position,
				0, path))
			{
				if (path.status == UnityEngine.AI.NavMeshPathStatus.PathComplete)
				{
					if (path.corners.Length == 1 ||
						(path.corners.Length == 2 && (path.corners[1] - to.transform.position).sqrMagnitude <= 1f))
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Seen when the two centres, raised by upForRaycast, are within maxVisibleDistance and no
		/// solid collider on layer mask 1 lies between them.
		/// </summary>
		private static bool CheckVisibleRaycast(UnitObject from, UnitObject to)
		{
			Vector3 start = from.UnitController.Center + upForRaycast;
			Vector3 delta = to.UnitController.Center + upForRaycast - start;
			return delta.magnitude <= maxVisibleDistance &&
				!Physics.Raycast(start, delta, out RaycastHit hit, delta.magnitude, 1, QueryTriggerInteraction.Ignore);
		}

		/// <summary>
		/// Throws for a unit that was not in the list passed to Start.
		/// </summary>
		public static List<UnitObject> GetPersonalVisible(UnitObject tank)
		{
			return personalVisibility[tank];
		}

		public static List<UnitObject> GetTeamVisible(int team)
		{
			return teamVisibility[team];
		}
	}
}
