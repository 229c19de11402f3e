using UnityEngine;
using UnityEngine.UI;

namespace Default.Utils
{
    /// <summary>
    /// A price: its amount, and for a Price also the icon of its currency.
    /// </summary>
    public class PriceElement : MonoBehaviour
    {
        [SerializeField] private Text value;
        [SerializeField] private Image icon;

        public void Show(int price)
        {
            value.text = price.ToString();
        }

        public void Show(PlayerInfo.Price price)
        {
            Show(price.Value);
            icon.sprite = PlayerInfo.MoneyIconList.GetIcon(price.Type);
        }
    }
}
