using UnityEngine;

namespace Default.Utils
{
    /// <summary>
    /// A behaviour with nothing of its own, for static classes to run coroutines on.
    /// </summary>
    public class EmptyBehaviour : MonoBehaviour
    {
    }
}
