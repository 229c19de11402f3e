/*
 * Serializable weapon settings with three stats: damage, combo max and affect time. The stat
 * marked as primary grows by ValueLevelUp for each level above 1. Getters add this bonus and
 * setters subtract it, so a value set at a given level reads back unchanged at that level.
 * HealSpot, Mine and Shield derive from Weapon, and Shield adds health, time and object fields.
 */
using System;
using UnityEngine;
using Game;
using Game.Unit;
using Random = UnityEngine.Random;

[Serializable]
public class Weapon
{
    public enum PrimaryValue
    {
        Damage, ComboMax, AffectTime,
    }

    public enum Purpose
    {
        Basic, Ability, Ultimate
    }

    public string Name;
    public int ID;

    [Header("Base stats")]
    [SerializeField]
    [Range(-100, 100)]
    private float damage=10;
    [Range(-100, 100)]
    public float ValueLevelUp;
    [Range(1, 100)]
    public int BurstVolume = 1;
    [Range(0, 180)]
    public float ScatterAngle;
    [Range(1, 100)]
    public float Range=10;
    [Range(0, 100)]
    public float BulletSpeed=1;

    [Header("Timing")]
    [Range(0, 10)]
    public float BurstDelay;
    [Range(0, 10)]
    public float AimDelay;
    [Range(0, 10)]
    public float ShotDuration;
    public float InvisibleDelay;

    [Header("Cooldown")]
    [SerializeField] [Range(1, 10)]
    private float comboMax = 1;
    /// <summary>
    /// The inspector range keeps this above zero.
    /// </summary>
    [Range(0.00001f, 10)]
    public float ComboRegenerationSpeed = 1;

    [Header("Other")]
    public bool Aimable = true;
    [SerializeField] [Range(0, 30)]
    private float affectTime = 5;
    [Range(0, 30)]
    public float PlaceTime = 10;
    public Sprite Icon;

    public string Description
    {
        get { return Name + "_descr"; }
    }


    [SerializeField]
    private PrimaryValue primaryValue;
    public float GetDamage(int level = 1)
    {
        // For example, damage 10, ValueLevelUp 2 and level 4 give 10 + 2·3 = 16 when Damage is
        // primary; otherwise the level has no effect.
        return damage + (primaryValue == PrimaryValue.Damage ? (ValueLevelUp * (level - 1)) : 0);
    }

    public void SetDamage(float damage, int level = 1)
    {
        // Stores the base value, so SetDamage(16, 4) with ValueLevelUp 2 stores 10, and
        // GetDamage(4) returns 16.
        this.damage = damage - (primaryValue == PrimaryValue.Damage ? (ValueLevelUp * (level - 1)) : 0);
    }


    public float GetComboMax(int level = 1)
    {
        return comboMax + (primaryValue == PrimaryValue.ComboMax ? (ValueLevelUp * (level - 1)) : 0);
    }

    public void SetComboMax(float comboMax, int level = 1)
    {
        this.comboMax = comboMax - (primaryValue == PrimaryValue.ComboMax ? (ValueLevelUp * (level - 1)) : 0);
    }


    public float GetAffectTime(int level = 1)
    {
        return affectTime + (primaryValue == PrimaryValue.AffectTime ? (ValueLevelUp * (level - 1)) : 0);
    }

    public void SetAffectTime(float affectTime, int level = 1)
    {
        this.affectTime = affectTime - (primaryValue == PrimaryValue.AffectTime ? (ValueLevelUp * (level - 1)) : 0);
    }



    /// <summary>
    /// Dispatches to the getter of the primary stat; 0 is returned only for a value outside the
    /// three members.
    /// </summary>
    public float GetPrimaryValue(int level = 1)
    {
        switch (primaryValue)
        {
            case PrimaryValue.Damage:
                return GetDamage(level);
            case PrimaryValue.ComboMax:
                return GetComboMax(level);
            case PrimaryValue.AffectTime:
                return GetAffectTime(level);
        }
        return 0;
    }

}

namespace Weapons
{
    [Serializable]
    public class HealSpot : Weapon
    {

    }
    

    [Serializable]
    public class Mine : Weapon
    {

    }

    [Serializable]
    public class Shield : Weapon
    {
        public float Health;
        public float Time;
        public Game.ShieldObject Object;
    }
}
