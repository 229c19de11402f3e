/*
 * Fills a unit detail panel from the database entry and the spawned unit object. It shows name,
 * class and description text, current and next-level values for health and the basic, ability and
 * ultimate weapons, experience progress, level and upgrade price. Show also stores the unit and a
 * callback. Upgrade checks the level-up right and money, pays, levels the unit, then calls that
 * callback so the owner can rebuild the panel.
 */
using Data;
using DG.Tweening;
using Game.Unit;
using Default.Utils;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;
using System;
using Hangar.UnitsSelector;

namespace Hangar.UnitUpgrade
{
    public class InfoFrame : MonoBehaviour
    {
        [SerializeField]
        private Text name;
        [SerializeField]
        private Text type;
        [SerializeField]
        private Text description;
        [SerializeField]
        private AbilityInfo health;
        [SerializeField]
        private AbilityInfo attack;
        [SerializeField]
        private AbilityInfo ability;
        [SerializeField]
        private AbilityInfo ult;
        [SerializeField]
        private SlicedProgressBar expProgress;
        [SerializeField]
        private Text expValue;
        [SerializeField]
        private LevelField level;
        [SerializeField]
        private Button upgradeButton;
        [SerializeField]
        private PriceElement upgradePrice;
        [SerializeField]
        private CanvasGroup upgradeInfo;
        [SerializeField]
        private string valueFormat;

        private PlayerInfo.Units.Unit unit;
        private Action onUnitLevelUp;

        public void Show(PlayerInfo.Units.Unit unit, UnitObject unitObject, Action onUnitLevelUp)
        {
            this.unit = unit;
            this.onUnitLevelUp = onUnitLevelUp;

            var unitDb = UnitsInfo.GetUnit(unit.Name);
            name.text = Localizator.s(unitDb.Name, SystemLanguage.Unknown).ToUpper();
            type.text = Localizator.s(unitDb.ClassName, SystemLanguage.Unknown).ToLower();
            description.text = Localizator.s(unitDb.Description, SystemLanguage.Unknown).ToLower();
            // Level 0 is shown as level 1, so such a unit lists its level 1 values against level
            // 2.
            int level = Mathf.Max(unit.Level, 1);
            // Each stat reads as the current value, then " > " and the next-level value inside a
            // colour tag, for example 120 > 135.
            health.Show(Localizator.s("health", SystemLanguage.Unknown).ToLower(), unitDb.GetHealth(level).ToString("F0") + "<color=#FF210D> > " + unitDb.GetHealth(level + 1).ToString("F0") + "</color>");
            // Weapon values are shown as absolute numbers in valueFormat, so a negative primary
            // value displays without its sign.
            attack.Show(Localizator.s("weapon", SystemLanguage.Unknown).ToLower() + ':',
                Mathf.Abs(unitObject.WeaponController.Weapons[Weapon.Purpose.Basic].GetPrimaryValue(level)).ToString(valueFormat) + "<color=#FF210D> > " +
                Mathf.Abs(unitObject.WeaponController.Weapons[Weapon.Purpose.Basic].GetPrimaryValue(level + 1)).ToString(valueFormat) + "</color>",
                unitObject.WeaponController.Weapons[Weapon.Purpose.Basic].Icon, 
                Localizator.s(unitObject.WeaponController.Weapons[Weapon.Purpose.Basic].Name, SystemLanguage.Unknown).ToLower(),
                Localizator.s(unitObject.WeaponController.Weapons[Weapon.Purpose.Basic].Description, SystemLanguage.Unknown).ToLower());
            ability.Show(Localizator.s("ability", SystemLanguage.Unknown).ToLower() + ':',
                Mathf.Abs(unitObject.WeaponController.Weapons[Weapon.Purpose.Ability].GetPrimaryValue(level)).ToString(valueFormat) + "<color=#FF210D> > " +
                Mathf.Abs(unitObject.WeaponController.Weapons[Weapon.Purpose.Ability].GetPrimaryValue(level + 1)).ToString(valueFormat) + "</color>",
                unitObject.WeaponController.Weapons[Weapon.Purpose.Ability].Icon, 
                Localizator.s(unitObject.WeaponController.Weapons[Weapon.Purpose.Ability].Name, SystemLanguage.Unknown).ToLower(),
                Localizator.s(unitObject.WeaponController.Weapons[Weapon.Purpose.Ability].Description, SystemLanguage.Unknown).ToLower());
            ult.gameObject.SetActive(true);
            ult.Show(Localizator.s("super_ability", SystemLanguage.Unknown).ToLower() + ':',
                Mathf.Abs(unitObject.WeaponController.Weapons[Weapon.Purpose.Ultimate].GetPrimaryValue(level)).ToString(valueFormat) + "<color=#FF210D> > " +
                Mathf.Abs(unitObject.WeaponController.Weapons[Weapon.Purpose.Ultimate].GetPrimaryValue(level + 1)).ToString(valueFormat) + "</color>",
                unitObject.WeaponController.Weapons[Weapon.Purpose.Ultimate].Icon, 
                Localizator.s(unitObject.WeaponController.Weapons[Weapon.Purpose.Ultimate].Name, SystemLanguage.Unknown).ToLower(), 
                Localizator.s(unitObject.WeaponController.Weapons[Weapon.Purpose.Ultimate].Description, SystemLanguage.Unknown).ToLower());

            // Fill is the share of experience gathered toward the next level: 30 of 120 gives
            // 0.25.
            expProgress.fillAmount = (float)unit.VacantExperience / unit.ExperienceForNextLevel;
            this.level.Show(level);
            expValue.text = unit.VacantExperience.ToString() + '/' + unit.ExperienceForNextLevel;
            // The button needs both availability and the level-up right, while the price block
            // only dims to half alpha when the level-up right is missing.
            upgradeButton.interactable = unit.IsAvailable && unit.CanLevelUp;
            upgradeInfo.alpha = unit.CanLevelUp ? 1 : 0.5f;
            upgradePrice.Show(UnitsInfo.GetLevel(level).Price);
        }

        public void Upgrade()
        {
            if (!unit.CanLevelUp)
            {
                return;
            }

            // The price is looked up for the unit's current level, before it changes.
            if (!PlayerInfo.Money.Check(UnitsInfo.GetLevel(unit.Level).Price))
            {
                SoundManager.PlayClick();
                // The popup picks the coin message for money prices and the crystal message for
                // any other currency type.
                NotePopup.Show(upgradeButton.transform.position, new Vector3(-50, 100, 0), NotePopup.Allow.RightTop, Localizator.s(UnitsInfo.GetLevel(unit.Level).Price.Type == PlayerInfo.Money.Param.Money ? "no_money" : "no_crystal", SystemLanguage.Unknown).ToLower());
                return;
            }

            // Paying happens before LevelUp so the price still comes from the old level; reversing
            // the two would charge the next level's price.
            PlayerInfo.Money.Add(-UnitsInfo.GetLevel(unit.Level).Price);
            unit.LevelUp();

            // The callback runs after the level change, so whatever it redraws sees the new level.
            onUnitLevelUp?.Invoke();

            // unit.Level - 1 logs the level the unit had before this upgrade, for example 3 when
            // going from 3 to 4.
            Amplitude.Instance.logEvent("unit_upgrade", new System.Collections.Generic.Dictionary<string, object>() { { "unit", unit.Name }, { "level", unit.Level - 1 } });
            SoundManager.Play("level-up-01");
        }
    }
}
