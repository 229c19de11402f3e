/*
 * Chooses destination points for bots from three point sets plus map transforms. NearestPoints
 * keeps points inside a distance band and scores each by distance plus a penalty for straying from
 * a wanted direction, then sorts them. GetRound and GetFreePoint walk that order and return the
 * first candidate that has a straight NavMesh path from the bot. When no candidate qualifies, they
 * return the starting position.
 */
using System.Collections.Generic;
using Default.Utils;
using UnityEngine;
using UnityEngine.AI;

namespace Game.AI
{
	public class StaticNavigation : MonoBehaviour
	{
		public EnemyRespPoint RoundBig;
		public EnemyRespPoint RoundSmall;
		public EnemyRespPoint OtherPoints;
		public Transform Center;
		public Transform LeftTop;
		public Transform RightTop;
		public Transform LeftBot;
		public Transform RightBot;


		/// <summary>
		/// Compares the big and small rings rank by rank. Past the end of the shorter list, the longer
		/// list's point of that rank is returned without a path check. With both lists empty, from is
		/// returned.
		/// </summary>
		public Vector3 GetRound(Vector3 from, float minDist, float maxDist, Vector3 forward, float recomendedDot = 1)
		{
			List<ValuePair<float, Vector3>> bigPoints = NearestPoints(from, RoundBig, minDist, maxDist, forward, recomendedDot);
			List<ValuePair<float, Vector3>> smallPoints = NearestPoints(from, RoundSmall, minDist, maxDist, forward, recomendedDot);
			for (int count = Mathf.Max(bigPoints.Count, smallPoints.Count), i = 0; i < count; i++)
			{
				if (smallPoints.Count <= i)
				{
					return bigPoints[i].Value;
				}
				if (bigPoints.Count <= i)
				{
					return smallPoints[i].Value;
				}

				NavMeshHit hit;
				// The start is sampled within 2 units on area mask 1. If no NavMesh lies that
				// close, the rank is skipped.
				if (NavMesh.SamplePosition(from, out hit, 2, 1))
				{
					NavMeshPath path1 = new NavMeshPath(), path2 = new NavMeshPath();

					NavMesh.CalculatePath(hit.position, smallPoints[i].Value, 1, path1);
					NavMesh.CalculatePath(hit.position, bigPoints[i].Value, 1, path2);

					// A path with exactly two corners is one straight segment from start to point.
					if (path1.corners.Length == 2)
					{
						if (path2.corners.Length == 2)
						{
							// A value ≥ 0 from Range(-small, big) picks the small point with
							// probability big/(small+big), favouring the lower score. For example,
							// scores 10 and 30 choose the small point 75% of the time.
							return (Random.Range(-smallPoints[i].Key, bigPoints[i].Key) >= 0 ? smallPoints[i] : bigPoints[i]).Value;
						}
						else
						{
							return smallPoints[i].Value;
						}
					}
					else if (path2.corners.Length == 2)
					{
						return bigPoints[i].Value;
					}
				}
			}
			return from;
		}

		public Vector3 GetFreePoint(Vector3 from, float minDist, float maxDist, Vector3 forward, float recomendedDot = 1)
		{
			List<ValuePair<float, Vector3>> points = NearestPoints(from, new []{ RoundBig, RoundSmall, OtherPoints }, minDist, maxDist, forward, recomendedDot);
			// Unlike GetRound, every candidate here gets the path check.
			for (int i = 0; i < points.Count; i++)
			{
				NavMeshHit hit;
				if (NavMesh.SamplePosition(from, out hit, 2, 1))
				{
					NavMeshPath path1 = new NavMeshPath();
					NavMesh.CalculatePath(hit.position, points[i].Value, 1, path1);

					if (path1.corners.Length == 2)
					{
						return points[i].Value;
					}
				}
			}
			return from;
		}

		public List<ValuePair<float, Vector3>> NearestPoints(Vector3 from, EnemyRespPoint waypoints, float minDist, float maxDist, Vector3 forward, float recomendedDot = 1)
		{
			List<ValuePair<float, Vector3>> range = new List<ValuePair<float, Vector3>>();
			for (int i = 0; i < waypoints.Points.Count; i++)
			{
				Vector3 delta = waypoints.Points[i] - from;
				float dot = Vector3.Dot(forward.normalized, delta.normalized);
				float dist = delta.magnitude;
				if (dist > minDist && dist < maxDist)
					range.Add(new ValuePair<float, Vector3>(dist + (Mathf.Abs(recomendedDot - dot) + (dot < 0 ? 1 : 0)) * dist * 10, waypoints.Points[i]));
			}
			if (range.Count > 1)
			{
				// The first pair serves as the sort comparer; lists of zero or one element skip
				// sorting.
				range.Sort(range[0]);
			}

			return range;
		}

		/// <summary>
		/// Merges the points of every given set into one ranking, scored the same way as the
		/// single-set overload.
		/// </summary>
		public List<ValuePair<float, Vector3>> NearestPoints(Vector3 from, EnemyRespPoint[] waypoints, float minDist, float maxDist, Vector3 forward, float recomendedDot = 1)
		{
			List<ValuePair<float, Vector3>> range = new List<ValuePair<float, Vector3>>();
			for (int j = 0; j < waypoints.Length; j++)
			{
				for (int i = 0; i < waypoints[j].Points.Count; i++)
				{
					Vector3 delta = waypoints[j].Points[i] - from;
					float dot = Vector3.Dot(forward.normalized, delta.normalized);
					float dist = delta.magnitude;
					if (dist > minDist && dist < maxDist)
						range.Add(new ValuePair<float, Vector3>(dist + (Mathf.Abs(recomendedDot - dot) + (dot < 0 ? 1 : 0)) * dist * 10, waypoints[j].Points[i]));
				}
			}
			if (range.Count > 1)
			{
				range.Sort(range[0]);
			}

			return range;
		}
	}
}
