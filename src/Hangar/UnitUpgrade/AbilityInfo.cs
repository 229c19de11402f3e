/*
 * Fills one stat row with a label, value text and an optional icon, name and info text. The name
 * is hidden when empty, and the info button appears only when there is info, which ShowInfo then
 * opens as a note popup beside that button.
 */
using Data;
using Default.Utils;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

namespace Hangar.UnitUpgrade
{
    public class AbilityInfo : MonoBehaviour
    {
        [SerializeField]
        private NameTextField label;
        [SerializeField]
        private Text value;
        [SerializeField]
        private NameTextField name;
        [SerializeField]
        private Image icon;
        [SerializeField]
        private GameObject infoButton;

        private string info;

        public void Show(string label, string value, Sprite icon = null, string name = null, string info = null)
        {
            this.label.text = label;
            this.value.text = value;
            if (this.icon)
            {
                this.icon.sprite = icon;
            }
            if (this.name)
            {
                this.name.gameObject.SetActive(!string.IsNullOrEmpty(name));
                this.name.text = name;
            }

            // The info text is stored only when an info button exists, because ShowInfo is its
            // only reader and anchors to that button.
            if (infoButton)
            {
                infoButton.SetActive(!string.IsNullOrEmpty(info));
                this.info = info;
            }
        }

        public void ShowInfo()
        {
            NotePopup.Show(infoButton.transform.position, new Vector3(30, 30, 0), NotePopup.Allow.RightBottom, info);
        }
    }
}
