/*
 * Keeps a camera rig at ground height while easing it toward a followed transform. Show must run
 * first: it stores the target, snaps the yaw to one of four axis directions and positions the rig
 * once. Update then repeats the easing every frame.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Камера за сылми игрока
    /// </summary>
    public class PlayerCamera : MonoBehaviour
    {
        private Transform target;
        private Vector3 position;

        private float groundY;

        public void Show(Transform target, float groundY, Vector3 center)
        {
            this.target = target;
            this.groundY = groundY;
            position = target.position;

            Vector3 targtForward = center - target.position;
            float camForward = 0;
            // The yaw follows the larger axis of the vector from target to center: (5,0,-2) gives
            // 180, and (1,0,-4) gives 270.
            if (Mathf.Abs(targtForward.x) > Mathf.Abs(targtForward.z))
            {
                camForward = targtForward.x > 0 ? 180 : 0;
            }
            else
            {
                camForward = 90 + (targtForward.z > 0 ? 0 : 180);
            }

            transform.eulerAngles = new Vector3(0, camForward, 0);
            Refresh();
        }

        private void Update()
        {
            Refresh();
        }

        private void Refresh()
        {
            // Moves half the remaining distance each frame, so from x 0 toward 10 it goes 5, then
            // 7.5, then 8.75; the lag therefore depends on frame rate.
            position = position * 0.5f + target.position * 0.5f;
            position.y = groundY;
            transform.position = position;
        }
    }
}
