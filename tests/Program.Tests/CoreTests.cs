/*
 * Checks the core game objects outside a battle: how DestroyableObject handles hits, death and
 * healing, how Explosion hides and follows, how weapon damage scales with level, and how CaseName
 * converts.
 */
using System.Collections.Generic;
using Data;
using Game;
using UnityEngine;
using Xunit;

public class CoreTests : GameTest
{
    [Fact]
    public void DestroyableObject_HitPastItsHealth_RaisesHitThenDieOnce_AndIgnoresLaterHits()
    {
        var target = new GameObject("Target").AddComponent<DestroyableObject>();
        target.Init();
        var events = new List<string>();
        target.OnHit.AddListener((victim, from, damage) => events.Add("hit " + damage));
        target.OnDie.AddListener((victim, from) => events.Add("die"));

        target.Hit(0.5f, null);
        target.Hit(5, null);
        target.Hit(1, null);
        target.Heal(1, null);

        // Health starts at 1: 0.5 leaves 0.5, 5 goes past zero and raises its hit and then die,
        // and the later hit and heal raise nothing.
        Assert.Equal(new[] { "hit 0.5", "hit 5", "die" }, events);
        Assert.Equal(0, target.Health);
        Assert.False(target.IsActive);
    }

    [Fact]
    public void DestroyableObject_Heal_StaysCappedUnlessOwerHealth()
    {
        var target = new GameObject("Target").AddComponent<DestroyableObject>();
        target.Init();
        target.Hit(0.5f, null);

        target.Heal(2, null);
        // Healing 2 from 0.5 stops at full health, 1.
        Assert.Equal(1, target.HealthAmount);
        target.Heal(2, null, true);
        // With the over-health flag set, healing adds past full: 1 + 2 = 3.
        Assert.Equal(3, target.HealthAmount);
    }

    [Fact]
    public void Explosion_HidesHideDelayAfterItsLastShow_AndFollowsOnlyWhenAsked()
    {
        var explosion = new GameObject("Explosion").AddComponent<Explosion>();
        var target = new GameObject("Target").transform;

        explosion.Show(Vector3.zero);
        Engine.Run(1);
        explosion.Show(target, true);
        target.position = new Vector3(3, 0, 0);
        Engine.Run(1.5f);
        Assert.True(explosion.gameObject.activeSelf);
        // The second Show restarts the hide delay, so the explosion is still shown 2.5 seconds
        // after the first Show and has followed the target to x = 3.
        Assert.Equal(target.position, explosion.transform.position);

        explosion.Show(target, false);
        target.position = new Vector3(9, 0, 0);
        Engine.Run(2.1f);
        Assert.False(explosion.gameObject.activeSelf);
        // Without follow it stays where it was shown, at x = 3, and hides within 2.1 seconds of
        // that last Show.
        Assert.Equal(new Vector3(3, 0, 0), explosion.transform.position);
    }

    [Fact]
    public void Weapon_DamageGrowsWithLevel_AndSetDamageInvertsIt()
    {
        var weapon = new Weapon { ValueLevelUp = 2 };

        // Damage rises by ValueLevelUp for each level above 1: 10 + 2 × (3 − 1) = 14.
        Assert.Equal(14, weapon.GetDamage(3));
        Assert.Equal(1, weapon.GetComboMax(3));
        weapon.SetDamage(20, 3);
        Assert.Equal(20, weapon.GetDamage(3));
        // SetDamage(20, 3) moves the level-1 base to 16, since 16 + 2 × 2 = 20.
        Assert.Equal(16, weapon.GetDamage(1));
    }

    [Fact]
    public void CaseName_ConvertsFromAndToItsName_AndToItsId()
    {
        CaseName fromString = "case_rare";
        var full = new CaseName { Name = "case_common", ID = 2 };

        Assert.Equal("case_rare", (string)fromString);
        // A CaseName made from a string alone has ID 0.
        Assert.Equal(0, (int)fromString);
        Assert.Equal("case_common", (string)full);
        Assert.Equal(2, (int)full);
    }
}
