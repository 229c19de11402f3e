using UnityEngine;

namespace Default.Utils
{
    /// <summary>
    /// A bar whose fill stretches across the bar's own width as fillAmount goes from 0 to 1.
    /// </summary>
    public class SlicedProgressBar : MonoBehaviour
    {
        [SerializeField] private RectTransform fill;

        private float amount;

        public float fillAmount
        {
            get { return amount; }
            set
            {
                amount = Mathf.Clamp01(value);
                fill.sizeDelta = new Vector2(((RectTransform)transform).sizeDelta.x * amount, fill.sizeDelta.y);
            }
        }
    }
}
