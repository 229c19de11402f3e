/*
 * Checks weapon and projectile behaviour inside live battles. Each test starts a Battle with a
 * team per unit, places units through Hold or scene objects through Add, and fires through a
 * WeaponController, a WeaponObject or BulletController.Launch. It then advances time with
 * Engine.Run or Engine.Step before reading health, speed factors, positions and active flags.
 * Expected health values follow from starting health, 150 for Bastion and 100 for Scout, minus one
 * weapon's damage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using Game.Unit;
using UnityEngine;
using Xunit;
using Bullets = Game.BulletController.BulletsType;
using Object = UnityEngine.Object;

public class WeaponTests : GameTest
{
    /// <summary>
    /// The ability weapon is taken as the second WeaponObject in the unit's hierarchy.
    /// </summary>
    private static WeaponObject Ability(UnitObject unit) => unit.GetComponentsInChildren<WeaponObject>()[1];

    [Fact]
    public void Burst_FiresBurstVolumeShotsShotDurationApartAfterBurstDelay_AndDropsASecondShoot()
    {
        Battle(("Scout", 0));
        WeaponObject shotgun = Ability(Unit(0));
        // With a 0.2 s burst delay, the first of the five shots starts about 0.2 s after the
        // trigger and the rest follow about 0.1 s apart.
        shotgun.Weapon.BurstDelay = 0.2f;
        var starts = new List<float>();
        shotgun.OnShootStart.AddListener(() => starts.Add(Time.fixedTime));
        float start = Time.fixedTime;

        Unit(0).WeaponController.Shoot(Weapon.Purpose.Ability, Vector3.right);
        // A second Shoot while the burst runs is dropped, so the count stays at five rather than
        // ten.
        shotgun.Shoot(Unit(0).UnitController, 0);
        Engine.Run(1.5f);

        Assert.Equal(5, starts.Count);
        Assert.InRange(starts[0] - start, 0.19f, 0.23f);
        for (int i = 1; i < starts.Count; i++)
            Assert.InRange(starts[i] - starts[i - 1], 0.09f, 0.13f);
    }

    [Fact]
    public void Shotgun_FansItsShotsEvenlyAcrossTheScatterAngle()
    {
        Battle(("Scout", 0));
        // A zero shot duration fires all shots at once, so every bullet exists right after Shoot.
        Ability(Unit(0)).Weapon.ShotDuration = 0;

        Unit(0).WeaponController.Shoot(Weapon.Purpose.Ability, Vector3.right);

        var yaws = Find<BulletController>().GetComponentsInChildren<BulletBase>().Select(b => (float)Math.Round(b.transform.eulerAngles.y));
        // Firing along Vector3.right is a yaw of 90, so five shots 10 degrees apart span 70 to
        // 110.
        Assert.Equal(new[] { 70f, 80f, 90f, 100f, 110f }, yaws.OrderBy(y => y));
    }

    [Fact]
    public void Bullet_HitsTheFirstEnemyOnItsPath_PassesItsOwnTeamOnLayer12_AndStopsAtAWallOrItsRange()
    {
        Battle(("Scout", 0), ("Bastion", 1), ("Bastion", 1));
        // The near Bastion at x 20 lies on the path ahead of the far one at x 30.
        UnitObject near = Hold(1, new Vector3(20, 0, 0)), far = Hold(2, new Vector3(30, 0, 0));
        var ally = Add<DestroyableObject>("Ally", new Vector3(10, 0, 0));
        ally.SetTeam(0);
        // The ally's cover sits on layer 12 across the x 10 path. A separate wall stands on the z
        // -5 path used by the shot with no owner.
        var cover = new GameObject("Cover") { layer = 12 };
        cover.transform.SetParent(ally.transform, false);
        cover.AddComponent<BoxCollider>().size = new Vector3(1, 4, 4);
        cover.AddComponent<DestroyableObjectCollider>();
        Add<BoxCollider>("Wall", new Vector3(10, 1, -5)).size = new Vector3(1, 4, 2);
        Weapon cannon = Data.WeaponList.GetWeapon(1);
        Engine.Run(0.3f);

        // Scout's shot passes its own team's cover, hits the near Bastion for 10, down to 140, and
        // stops there, so the far one stays at 150. The far unit's own shot does not hurt it.
        BulletController.Launch(Bullets.Bullet, new Vector3(0, 1, 0), Vector3.right, 1, 0, 60, 50, cannon, Unit(0).UnitController);
        BulletController.Launch(Bullets.Bullet, new Vector3(0, 1, 0), Vector3.right, 1, 1, 60, 50, cannon, far.UnitController);
        // A range of 10 from z 5 ends the forward shot between z 15 and 16.3, after which it is
        // inactive.
        BulletBase shortShot = BulletController.Launch(Bullets.Bullet, new Vector3(0, 1, 5), Vector3.forward, 1, 0, 60, 10, cannon, Unit(0).UnitController);
        // Launched with no owner, this shot stops at the wall whose near face is at x 9.5.
        BulletBase unsent = BulletController.Launch(Bullets.Bullet, new Vector3(0, 1, -5), Vector3.right, 1, 0, 60, 50, cannon);
        Engine.Run(1);

        Assert.Equal(140, near.UnitController.Health);
        Assert.Equal(150, far.UnitController.Health);
        Assert.Equal(1, ally.Health);
        Assert.False(shortShot.gameObject.activeSelf);
        Assert.InRange(shortShot.transform.position.z, 15, 16.3f);
        Assert.InRange(unsent.transform.position.x, 8, 9.5f);
    }

    [Fact]
    public void Grenade_ExplodesOnItsSecondBounceOrOnTouchingAnEnemy_AndCoverBlocksItsBlast()
    {
        Battle(("Scout", 0), ("Bastion", 1), ("Bastion", 1));
        UnitObject touched = Hold(1, new Vector3(10, 0, 0)), covered = Hold(2, new Vector3(30, 0, 0));
        Weapon launcher = Data.WeaponList.GetWeapon(4);
        Engine.Run(0.3f);
        BulletBase Throw(Vector3 from, Vector3 direction, float speed) =>
            BulletController.Launch(Bullets.Grenade, from, direction, 1, 0, speed, 40, launcher, Unit(0).UnitController);

        BulletBase grenade = Throw(new Vector3(0, 2, 20), Vector3.right, 5);
        var body = grenade.GetComponent<Rigidbody>();
        int bounces = 0;
        // Each step keeps the previous vertical speed. A fall turning into a rise while the
        // grenade is still active counts as a bounce, so exploding on the second bounce leaves the
        // count at one. Three seconds without exploding fails the test.
        for (float fallSpeed = 0, start = Time.time; grenade.gameObject.activeSelf; fallSpeed = body.velocity.y)
        {
            Assert.True(Time.time - start < 3, "exploded by its fuse");
            Engine.Step();
            if (grenade.gameObject.activeSelf && fallSpeed < 0 && body.velocity.y > 0) bounces++;
        }
        Assert.Equal(1, bounces);

        // Thrown from x 6 at speed 15, it reaches the Bastion at x 10 within 0.4 s and explodes on
        // touch for 30 damage.
        grenade = Throw(new Vector3(6, 1, 0), Vector3.right, 15);
        Engine.Run(0.4f);
        Assert.False(grenade.gameObject.activeSelf);
        Assert.Equal(120, touched.UnitController.Health);

        // The thin wall between the grenade dropped at x 26.5 and the Bastion at x 30 blocks the
        // blast. With the wall destroyed, the same drop deals 30.
        var wall = Add<BoxCollider>("Wall", new Vector3(27.5f, 1.5f, 0));
        wall.size = new Vector3(0.5f, 3, 4);
        Throw(new Vector3(26.5f, 0.5f, 0), Vector3.down, 1);
        Engine.Run(1);
        Assert.Equal(150, covered.UnitController.Health);
        Object.Destroy(wall.gameObject);
        Throw(new Vector3(26.5f, 0.5f, 0), Vector3.down, 1);
        Engine.Run(1);
        Assert.Equal(120, covered.UnitController.Health);
    }

    [Fact]
    public void AffectorBullet_SlowsOnlyAnEnemyItDamaged_ForTheWeaponsAffectTime()
    {
        Battle(("Medic", 0), ("Bastion", 0), ("Bastion", 1));
        UnitObject mate = Hold(1, new Vector3(10, 0, 0)), enemy = Hold(2, new Vector3(10, 0, 10));
        Weapon gun = Data.WeaponList.GetWeapon(7);
        Engine.Run(0.3f);

        // Two slowing shots run along x, at z 0 and z 10. Only the one meeting the enemy halves
        // its speed factor and deals 8 damage, while the teammate keeps factor 1.
        BulletController.Launch(Bullets.SlowDown, new Vector3(0, 1, 0), Vector3.right, 1, 0, 50, 25, gun, Unit(0).UnitController);
        BulletController.Launch(Bullets.SlowDown, new Vector3(0, 1, 10), Vector3.right, 1, 0, 50, 25, gun, Unit(0).UnitController);
        Engine.Run(0.5f);
        Assert.Equal(1, mate.UnitPhysics.SpeedFactor);
        Assert.Equal(0.5f, enemy.UnitPhysics.SpeedFactor);
        Assert.Equal(142, enemy.UnitController.Health);

        // Two more seconds outlast the weapon's affect time, so the factor is back to 1 and the
        // Affector is removed.
        Engine.Run(2);
        Assert.Equal(1, enemy.UnitPhysics.SpeedFactor);
        Assert.Null(enemy.GetComponentInChildren<Affector>());
    }

    [Fact]
    public void Zones_FireBurnsEnemiesAndHealSpotHealsMatesUpToFull_EachPerSecond_UntilItsPlaceTime()
    {
        // Standard error is captured so the test can assert the zones wrote nothing to it. It is
        // restored before that assert.
        var errors = new System.IO.StringWriter();
        Console.SetError(errors);
        Battle(("Bastion", 0), ("Medic", 0), ("Scout", 0), ("Scout", 1));
        Unit(0).transform.position = Vector3.zero;
        UnitObject medic = Hold(1, new Vector3(20, 0, 0)), mate = Hold(2, new Vector3(21, 0, 0)), enemy = Hold(3, new Vector3(1, 0, 4));
        // The mate starts 15 below its full 100, so healing has room and then reaches the cap.
        mate.UnitController.Hit(15, null);

        // Bastion's ultimate places fire at its own spot, near the enemy at 1, 0, 4, and the
        // Medic's ability places a heal spot beside the mate at x 21. After a second the enemy has
        // lost about 14.5, the mate is near 95, and Bastion, in its own fire, is still at 150.
        Unit(0).WeaponController.Shoot(Weapon.Purpose.Ultimate, Vector3.zero);
        medic.WeaponController.Shoot(Weapon.Purpose.Ability, Vector3.zero);
        Engine.Run(1);
        Assert.InRange(enemy.UnitController.Health, 84.5f, 86.5f);
        Assert.InRange(mate.UnitController.Health, 94, 96);
        Assert.Equal(150, Unit(0).UnitController.Health);

        // By 6.5 s the mate is capped at 100, the enemy has lost about 75, and both zones are
        // gone.
        Engine.Run(5.5f);
        Assert.Equal(100, mate.UnitController.Health);
        Assert.InRange(enemy.UnitController.Health, 23, 27);
        Assert.Null(Find<FireObject>());
        Assert.Null(Find<HealSpotObject>());
        // A kill and a step after the zones are gone must log no error either.
        enemy.UnitController.Hit(1000, null);
        Engine.Step();
        Console.SetError(new System.IO.StreamWriter(Console.OpenStandardError()) { AutoFlush = true });
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void Zone_StartsWithTheHealthItIsPlacedWith()
    {
        Battle(("Bastion", 0));
        FireObject fire = Object.Instantiate(Resources.Load<FireObject>("Zones/Fire"));

        // The third argument of Init becomes the zone's starting health.
        fire.Init(Vector3.zero, Vector3.zero, 40, 1, Data.WeaponList.GetWeapon(5), Unit(0).UnitController);

        Assert.Equal(40, fire.Health);
    }

    [Fact]
    public void ShieldWeapon_GivesBackEveryHitWhileItsChargeLasts_ThenSwitchesOff()
    {
        Battle(("Scout", 0));
        UnitController scout = Unit(0).UnitController;
        var dome = Child<GameObject>(Unit(0), "Ultimate/Dome");

        // While the ultimate's charge lasts, a 30 hit is given back and the dome shows. Three
        // seconds after firing the charge has run out, so the same hit leaves 70.
        Unit(0).WeaponController.Shoot(Weapon.Purpose.Ultimate, Vector3.zero);
        Engine.Run(1);
        scout.Hit(30, null);
        Assert.Equal(100, scout.Health);
        Assert.True(dome.activeSelf);

        Engine.Run(2);
        scout.Hit(30, null);
        Assert.Equal(70, scout.Health);
        Assert.False(dome.activeSelf);
    }

    [Fact]
    public void ShieldWall_IsPlacedInItsUnitsTeam_TakesAnEnemyShotMeantForTheUnit_AndGoesWhenItsTimeIsUp()
    {
        Battle(("Medic", 0), ("Bastion", 1));
        Unit(0).transform.position = Vector3.zero;
        UnitObject enemy = Hold(1, new Vector3(0, 0, 20));

        // The Medic's ultimate places a ShieldObject in team 0. The enemy's shot toward the Medic
        // drops the shield to 90, while the Medic keeps 120.
        Unit(0).WeaponController.Shoot(Weapon.Purpose.Ultimate, Vector3.zero);
        Engine.Run(0.3f);
        var shield = Find<Game.ShieldObject>();
        Assert.Equal(0, shield.Team);
        BulletController.Launch(Bullets.Bullet, new Vector3(0, 1, 20), new Vector3(0, 0, -1), 1, 1, 60, 50, Data.WeaponList.GetWeapon(1), enemy.UnitController);
        Engine.Run(1);
        Assert.Equal(90, shield.Health);
        Assert.Equal(120, Unit(0).UnitController.Health);

        Engine.Run(7);
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
        // see. Eight seconds after placing, the shield is gone.
        Assert.True(shield == null);
    }
}
