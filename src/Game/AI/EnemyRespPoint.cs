/*
 * Holds a list of world positions plus a look-at transform. It draws the positions as editor
 * gizmos and offers an editor menu command that snaps each point onto the ground.
 */
using System.Collections.Generic;
using Default;
using UnityEngine;

namespace Game.AI
{
    public class EnemyRespPoint : MonoBehaviour
    {
        public List<Vector3> Points;
        public Transform LookPoint;

        private void OnDrawGizmos()
        {
            // With no list assigned, nothing is drawn.
            if (Points == null)
            {
                return;
            }
            for (int i = 0; i < Points.Count; i++)
            {
                Gizmos.color = new Color(0, 1, 1, 0.3f);
                Gizmos.DrawSphere(Points[i], 2);
                Gizmos.DrawWireSphere(Points[i], 20);
            }
            
        }

        [ContextMenu("Put WayPoints To Ground")]
        public void GroundWayPoints()
        {
			for (int i = 0; i < Points.Count; i++)
			{
				Vector3 v = Points[i];
				// The ray starts 500 units above the point and reaches 2000 units down against
				// layer mask 1, so only layer 0 is hit. Points with no hit keep their position.
				v.y += 500;
				RaycastHit inf;
				if (Physics.Raycast(v, Vector3.down, out inf, 2000, 1))
				{
					Points[i] = inf.point;
				}
			}
		}

        [ContextMenu("Save WayPoints")]
        public void SaveWayPoints()
        {
        }
    }
}
