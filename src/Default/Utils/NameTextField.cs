using UnityEngine;
using UnityEngine.UI;

namespace Default.Utils
{
    /// <summary>
    /// A label set by name: its text is the text of the Text on the same object.
    /// </summary>
    public class NameTextField : MonoBehaviour
    {
        public string text
        {
            set { GetComponent<Text>().text = value; }
        }
    }
}
