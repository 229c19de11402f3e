using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    /// <summary>
    /// The countdown to the player's respawn: whole seconds on its text, then it removes itself.
    /// </summary>
    public class RespawnTimer : MonoBehaviour
    {
        [SerializeField] private Text text;

        private float left;

        public static void InstantiateAndShow(int seconds)
        {
            Instantiate(Resources.Load<RespawnTimer>("RespawnTimer")).Show(seconds);
        }

        private void Show(int seconds)
        {
            left = seconds;
            text.text = seconds.ToString();
        }

        private void Update()
        {
            left -= Time.deltaTime;
            text.text = Mathf.CeilToInt(Mathf.Max(left, 0)).ToString();
            if (left <= 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
