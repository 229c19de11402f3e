/*
 * Shows a level number and widens a rect by deltaWidth for every character past the first, keeping
 * its height.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hangar.UnitsSelector
{
    public class LevelField : MonoBehaviour
    {
        [SerializeField]
        private Text textField;
        [SerializeField]
        private RectTransform scaledTransform;
        [SerializeField]
        private float baseWidth;
        [SerializeField]
        private float deltaWidth;

        public void Show(int level)
        {
            textField.text = level.ToString();
            // Level 12 has two characters, giving baseWidth + deltaWidth; a minus sign also counts
            // as a character.
            scaledTransform.sizeDelta = new Vector2(baseWidth + deltaWidth * (textField.text.Length - 1), scaledTransform.sizeDelta.y);
        }
    }
}
