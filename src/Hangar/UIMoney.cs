/*
 * Shows a price as a currency icon and an amount, taking the sprite for the currency type from a
 * serialized icon list. Either UI element may be unassigned and is then skipped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Hangar
{
    public class UIMoney : MonoBehaviour
    {
        [SerializeField]
        private List<PlayerInfo.MoneyIcon> icons;
        [SerializeField]
        private Image icon;
        [SerializeField]
        private Text label;

        public void SetMoney(PlayerInfo.Price price)
        {
            SetMoney(price.Type, price.Value);
        }

        public void SetMoney(PlayerInfo.Money.Param type, int amount)
        {
            if (icon)
            {
                // Inside the lambda, icon is the list entry, not the Image field; with no match
                // the previous sprite stays.
                var currency = icons.Find(icon => icon.Type == type);
                if (currency != null)
                {
                    icon.sprite = currency.Icon;
                }
            }
            if (label)
            {
                label.text = amount.ToString();
            }
        }
    }
}
