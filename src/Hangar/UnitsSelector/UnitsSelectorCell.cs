/*
 * One grid cell in the units selector, showing either an empty placeholder or a unit's name,
 * level, experience bar, icon and lock state. Init stores the unit, which may be null, and redraws
 * the cell at once. Select opens the upgrade screen for that unit, plays a click and logs an
 * analytics event. Most widgets are optional and are skipped when unassigned.
 */
using Data;
using static PlayerInfo.Units;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

namespace Hangar.UnitsSelector
{
    public class UnitsSelectorCell : MonoBehaviour
    {
        [SerializeField]
        private Text name;
        [SerializeField]
        private LevelField level;
        [SerializeField]
        private Default.Utils.SlicedProgressBar progressExperience;
        [SerializeField]
        private Image icon;
        [SerializeField]
        private Button button;
        [SerializeField]
        private GameObject selected;
        [SerializeField]
        private GameObject lockObject;
        [SerializeField]
        private GameObject levelField;
        [SerializeField]
        private GameObject bar;
        [SerializeField]
        private GameObject notExistObject;
        [SerializeField]
        private Text expValue;
        [SerializeField]
        private int expSizeMin;
        [SerializeField]
        private int expSizeMax;
        [SerializeField]
        private Image levelUpArrow;

        private Unit unit;

        public void Init(Unit unit)
        {
            this.unit = unit;
            Refresh();
        }

        private void Refresh()
        {
            if (selected)
            {
                // This runs before the null check, so an empty cell shows the selected marker only
                // when no unit is selected.
                selected.SetActive(PlayerInfo.Units.SelectedUnit == unit);
            }

            // A null unit draws the placeholder: a black empty icon and a disabled button, with
            // the lock, level and bar hidden.
            if (unit == null)
            {
                notExistObject.SetActive(true);
                lockObject.SetActive(false);
                levelField.SetActive(false);
                bar.SetActive(false);


                icon.sprite = null;
                icon.color = Color.black;
                button.interactable = false;

                return;
            }

            notExistObject.SetActive(false);
            if (name)
            {
                name.text = unit.Name;
            }
            if (level)
            {
                level.Show(unit.Level);
            }
            if (progressExperience)
            {
                // Fill is gathered experience over the amount needed for the next level.
                progressExperience.fillAmount = (float)unit.VacantExperience / unit.ExperienceForNextLevel;
            }

            if (expValue)
            {
                // An upgradable unit shows the localized upgrade word at expSizeMin with the
                // arrow. Otherwise the cell shows gathered/needed experience, for example 30/120,
                // at expSizeMax without the arrow.
                if (unit.IsAvailable && unit.CanLevelUp)
                {
                    expValue.text = Localizator.s("upgrade", SystemLanguage.Unknown).ToUpper();
                    expValue.fontSize = expSizeMin;
                    levelUpArrow.gameObject.SetActive(true);
                }
                else
                {
                    expValue.text = unit.VacantExperience.ToString() + '/' + unit.ExperienceForNextLevel;
                    expValue.fontSize = expSizeMax;
                    levelUpArrow.gameObject.SetActive(false);
                }
            }

            if (icon)
            {
                icon.sprite = unit.Info.Icon;
                icon.color = Color.white;
            }
            if (button)
            {
                button.interactable = true;
            }
            // Units below level 1 show the lock and hide the level and experience bar; level 1 or
            // higher reverses that.
            if (unit.Level < 1)
            {
                lockObject.SetActive(true);
                levelField.SetActive(false);
                bar.SetActive(false);
            }
            else
            {
                lockObject.SetActive(false);
                levelField.SetActive(true);
                bar.SetActive(true);
            }
        }

        public void Select()
        {
            // The unit is passed as the screen's only argument.
            Dordevel.UI.ScreenController.Show<UnitUpgrade.UnitUpgradeScreen>(new object[] { unit });
            Dordevel.SoundManager.PlayClick();
            Amplitude.Instance.logEvent("unit_info_click", new Dictionary<string, object>()
            {
                { "unit", unit.Name }
            });
        }
    }
}
