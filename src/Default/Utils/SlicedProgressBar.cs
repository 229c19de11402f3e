using UnityEngine;

namespace Default.Utils
{
    /// <summary>
    /// A bar whose fill stretches across the bar's own width as fillAmount goes from 0 to 1.
    /// </summary>
    public class SlicedProgressBar : MonoBehaviour
    {
        [SerializeField] private RectTransform fill;

        public float fillAmount
        {
            set
            {
                fill.sizeDelta = new Vector2(((RectTransform)transform).sizeDelta.x * Mathf.Clamp01(value), fill.sizeDelta.y);
            }
        }
    }
}
