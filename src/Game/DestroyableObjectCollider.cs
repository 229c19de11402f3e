/*
 * Links a collider to the DestroyableObject on its own object or on a parent. The result is looked
 * up on first access and cached; a failed lookup is tried again on each access.
 */
using UnityEngine;

namespace Game
{
    public class DestroyableObjectCollider : MonoBehaviour
    {
        public float Range = 1;

        private DestroyableObject obj;
        public DestroyableObject Object
        {
            get
            {
                if (obj == null)
                {
                    obj = GetComponentInParent<DestroyableObject>();
                }
                return obj;
            }
        }
    }
}
