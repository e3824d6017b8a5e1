/*
 * Plays the test level through LevelTest's Open, Begin and Run helpers and checks combat end to
 * end: spawner waves, turret and missile fire on the player, player fire killing a tank, pickups,
 * pooling and ramming. Most tests disarm the player with Harmless, so enemies live long enough to
 * be watched. Results are read from recorded sounds, animation triggers, pool children and
 * objective percentages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Pool = PoolManager.PooledObject;

namespace Game.Tests
{
    public class CombatTests : LevelTest
    {
        /// <summary>
        /// Starts from the debug stats and zeroes both cannon and missile damage, so the player
        /// cannot kill what a test wants to observe.
        /// </summary>
        static PlayerStats Harmless()
        {
            PlayerStats stats = Scenes.DebugStats();
            stats.damage = 0;
            stats.missileLauncherStats.Damage = 0;
            return stats;
        }

        /// <summary>
        /// Moves a named spawner along the y axis to change when the camera reaches it. At 1000 the
        /// tank stays out of play.
        /// </summary>
        static void MoveSpawner(string name, float y) { GameObject.Find(name).transform.position = new Vector3(0f, y, 0f); }

        /// <summary>
        /// Clip names played by the first AudioSource on the AudioManager, used as a log of which
        /// sounds fired.
        /// </summary>
        static List<string> Sounds() { return GameObject.Find("AudioManager").GetComponents<AudioSource>()[0].played; }

        // G3: spawners wake when the camera's top edge reaches them; modifiers apply; enemies activate in view and leave;
        // a spawner of crates (damageable, not enemies) gives them its hp
        [Fact]
        public void G3_SpawnersWakeAtTheTopEdgeAndSendTheirWaves()
        {
            Open(() =>
            {
                Scenes.Level(Harmless(), null);
                var waves = Find<LevelManager>("LevelManager");
                // Both modifiers are set to 2 before Begin, so the tank hp of 80 and star count of
                // 6 asserted later are the modified values.
                waves.hpModifier = 2;
                waves.starModifier = 2;
                var crate = Scenes.Prefab("Crate", typeof(BoxCollider2D));
                // Each crate drops a star with weight 1. It becomes the prefab of a new spawner at
                // y 40, from which the test later expects two crates.
                Scenes.Set(Scenes.Set(crate.AddComponent<LootDropper>(), "lootIDs", new[] { Pool.Pickup_Star }), "lootChances", new[] { 1 });
                Scenes.Spawner<Spawner>(null, "CrateSpawner", new Vector3(8f, 40f, 0f), 2, 0.5f).spawneePrefab = crate;
            });
            Begin(12f);
            Transform tankSpawner = GameObject.Find("TankSpawner").transform;
            Assert.True(RunUntil(() => tankSpawner.childCount > 0, 5f));
            // The tank spawner must have spawned while the camera's top edge is no more than 1.2
            // units short of y 60.
            Assert.InRange(CameraTop() - 60f, -1.2f, 0f);
            var tank = tankSpawner.GetChild(0).GetComponent<EnemyNormal>();
            Assert.Equal(80, tank.maxHp);
            Assert.Equal(6, tank.StarCount);
            var gun = tank.GetComponent<Turret>();
            Assert.Equal(2, gun.burstCount);
            var crates = GameObject.Find("CrateSpawner").GetComponentsInChildren<LootDropper>();
            Assert.Equal(2, crates.Length);
            Assert.All(crates, c => Assert.Equal(40, c.maxHp));
            Assert.Empty(Host.Errors);
            // The turret is still disabled right after spawning and becomes enabled within 0.3
            // seconds of run time.
            Assert.False(gun.enabled);
            Run(0.3f);
            Assert.True(gun.enabled);

            Vector3 start = GameObject.Find("PlaneWave").transform.Find("P0").position;
            Assert.True(RunUntil(() => Active("CollidingEnemy").Length > 0, 6f));
            GameObject plane = Active("CollidingEnemy")[0];
            Assert.Equal(start, plane.transform.position);
            Assert.Equal(60, plane.GetComponent<EnemyBase>().maxHp);
            var planes = new HashSet<GameObject>();
            // The per-step action gathers every plane ever seen active. The wait ends once three
            // distinct planes were seen and none is still active. Each must then be deactivated
            // rather than destroyed.
            Assert.True(RunUntil(() => planes.Count == 3 && Active("CollidingEnemy").Length == 0, 8f, () => planes.UnionWith(Active("CollidingEnemy"))));
            Assert.All(planes, p => Assert.False(p.activeSelf));
            // Unity's overloaded bool turns false once the tank object has been destroyed.
            Assert.True(RunUntil(() => !tank, 6f));
        }

        // G4: a tracking turret fires bursts at the player (leading it with the interceptor); hits hurt and show blood
        [Fact]
        public void G4_TurretFiresBurstsAtThePlayerAndHurtsIt()
        {
            OpenUnderTankFire(Harmless());
            var shots = new List<float>();
            RunUntil(() => shots.Count == 3, 6f, () =>
            {
                // A time is recorded at the first step where the GroundMachineGun play count
                // exceeds the shots logged, so there is one timestamp per play.
                if (Sounds().Count(s => s == "GroundMachineGun") > shots.Count) shots.Add(Time.time);
            });
            // The first gap, 0.24 to 0.28 s, lies within a burst. The second gap, 1.9 to 2.4 s,
            // spans the pause before the next burst.
            Assert.InRange(shots[1] - shots[0], 0.24f, 0.28f);
            Assert.InRange(shots[2] - shots[1], 1.9f, 2.4f);

            Transform tank = GameObject.Find("TankSpawner").transform.GetChild(0);
            var interceptor = tank.GetComponent<Interceptor>();
            // Solve must succeed. Its impact point must lie more than a unit above the player and
            // within 10 degrees of the tank's facing, so the turret aims at a led point rather
            // than at the player itself.
            Assert.True(interceptor.Solve());
            Assert.True(interceptor.GetPointOfImpact().y > player.transform.position.y + 1f);
            Assert.InRange(Vector3.Angle(tank.up, interceptor.GetPointOfImpact() - tank.position), 0f, 10f);

            float hp = PlayerDamageable.Instance.GetHpRatio();
            // After the hits the hp ratio is 0.8. The blood overlay must receive the GotDamage
            // trigger and carry that same ratio in its Health float.
            Assert.Equal(0.8f, hp, 3);
            var blood = Find<Animator>("BloodOverlay");
            Assert.Contains("GotDamage", blood.triggers);
            Assert.Equal(hp, blood.GetFloat("Health"));
            Assert.True(ObjectiveManager.Instance.HasTakenDamage());
        }

        /// <summary>
        /// Builds an enemy site on the enemy layer, rotated 180 degrees, with fire-place children
        /// one unit to either side. Only a MissileLauncherMulti receives both children as
        /// additional fire places. Every launcher fires missiles with a 5 second interval and 15
        /// damage.
        /// </summary>
        static GameObject LauncherSite<T>(string name) where T : MissileLauncher
        {
            var site = Scenes.Prefab(name, typeof(BoxCollider2D), typeof(EnemyNormal));
            site.layer = Scenes.EnemyLayer;
            site.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
            Scenes.Make("FirePlaceA", site.transform).transform.localPosition = new Vector3(-1f, 0f, 0f);
            Scenes.Make("FirePlaceB", site.transform).transform.localPosition = new Vector3(1f, 0f, 0f);
            T launcher = site.AddComponent<T>();
            Scenes.Set(launcher, "bulletId", Pool.Bullet_Missile);
            if (launcher is MissileLauncherMulti) Scenes.Set(launcher, "additionalFirePlaces", new[] { site.transform.GetChild(0), site.transform.GetChild(1) });
            launcher.lateralForce = 60f;
            launcher.maximumSpeed = 20f;
            launcher.shootInterval = 5f;
            launcher.damage = 15;
            return site;
        }

        // G4: a SAM and a multi launcher fire missiles that home on the player
        [Fact]
        public void G4_MissileLaunchersFireHomingMissiles()
        {
            Open(() =>
            {
                Scenes.Level(Harmless(), null);
                MoveSpawner("TankSpawner", 32f);
                UnityEngine.Object.DestroyImmediate(GameObject.Find("TankSpawner").GetComponent<TrackerModifier>());
                Find<Spawner>("TankSpawner").spawneePrefab = LauncherSite<MissileLauncherMulti>("MultiSite");
                Scenes.Spawner<Spawner>(null, "SamSpawner", new Vector3(-8f, 32f, 0f), 1, 1f).spawneePrefab = LauncherSite<SAM>("SamSite");
            });
            Begin(10f);
            // Missiles are the active EnemyBullet objects on the enemy bullet layer. The wait
            // expects three at once from the two sites, each targeting the player's transform.
            Func<Missile[]> missiles = () => Active("EnemyBullet").Where(m => m.layer == Scenes.EnemyBulletLayer).Select(m => m.GetComponent<Missile>()).ToArray();
            Assert.True(RunUntil(() => missiles().Length == 3, 3f));
            Assert.All(missiles(), m => Assert.Equal(player.transform, m.target));
            Assert.True(RunUntil(() => missiles().Length == 0, 4f));
            // Three hits of 15 damage lower the ratio by 0.45 in all, which is 0.15 per missile.
            Assert.Equal(0.55f, PlayerDamageable.Instance.GetHpRatio(), 3);
        }

        // G5: player missiles (at the registry's target) and bullets damage the tank: hp bar, text, then its death
        [Fact]
        public void G5_PlayerFireKillsTheTank()
        {
            Open();
            Begin(10f);
            Transform spawner = GameObject.Find("TankSpawner").transform;
            Assert.True(RunUntil(() => spawner.childCount > 0, 5f));
            var tank = spawner.GetChild(0).GetComponent<EnemyNormal>();
            var text = tank.transform.Find("HP/Text").GetComponent<TextMesh>();
            // The wait ends at the first change of the hp text away from "100". At that point it
            // must read "25", with the bar at half scale and HealthApearing played.
            Assert.True(RunUntil(() => text.text != "100", 3f));
            Assert.Equal("25", text.text);
            Assert.Equal(0.5f, tank.transform.Find("HP/Bar").localScale.x, 3);
            Assert.Contains("HealthApearing", tank.transform.Find("HP").GetComponent<Animation>().played);

            // Aim(0, -14) is applied every step while waiting. The dead tank remains as a wreck:
            // the object still exists, its mesh is TankWreck and its collider is off.
            Assert.True(RunUntil(() => tank.IsDead, 3f, () => Aim(0f, -14f)));
            Assert.True(tank);
            Assert.Equal("TankWreck", tank.GetComponent<MeshFilter>().mesh.name);
            Assert.False(tank.GetComponent<BoxCollider2D>().enabled);
            Assert.NotNull(GameObject.Find("Crater(Clone)"));
            // A playing explosion in Pool_Explosion and three active stars in Pool_Star come from
            // the death. One kill gives 12.5 percent destroyed, and the two kills in the ram test
            // give 25.
            Assert.Contains(PoolManager.Instance.transform.Find("Pool_Explosion").Cast<Transform>(), e => e.GetComponent<ParticleSystem>().isPlaying);
            Assert.Equal(3, PoolManager.Instance.transform.Find("Pool_Star").Cast<Transform>().Count(s => s.gameObject.activeSelf));
            Assert.True(Camera.main.GetComponent<CameraShaker>().enabled);
            Assert.Contains("Explosion", Sounds());
            Assert.Equal(12.5f, ObjectiveManager.Instance.DestroyedEnemyPercent());
        }

        // G6: stars fly out and are pulled in and saved; the loot plane's fire-rate pickup speeds up the cannon
        [Fact]
        public void G6_PickupsAreCollected()
        {
            Open();
            Begin();
            // Stars are saved to PlayerPrefs under "Stars". Three arrive within 8 seconds without
            // any aiming.
            Assert.True(RunUntil(() => PlayerPrefs.GetInt("Stars") == 3, 8f));
            Assert.Equal("3", Find<Text>("Stars").text);
            Assert.Contains("ValueChanged", Find<Animation>("Stars").played);
            Assert.Contains("Star", Sounds());

            var cannon = player.GetComponentInChildren<MainCannon>();
            var fill = Find<Image>("FillBar");
            // Each step aims six units to the right of the first active plane, measured from the
            // camera, or straight ahead when there is none. Once the fill bar passes 0.1 it must
            // read 0.28, and the cannon interval must be 0.08.
            Assert.True(RunUntil(() => fill.fillAmount > 0.1f, 12f, () =>
            {
                GameObject plane = Active("CollidingEnemy").FirstOrDefault();
                Aim(plane ? plane.transform.position.x - Camera.main.transform.position.x + 6f : 0f, -14f);
            }));
            Assert.Equal(0.28f, fill.fillAmount, 3);
            Assert.Equal(0.08f, cannon.shootInterval, 3);
            Assert.Contains("Talk", Find<Animator>("Bisim").triggers);
        }

        // rules: a pooled enemy takes no damage while invincible, dies once at 0 hp and goes back to its pool; pools are bounded;
        // a loot plane reset again keeps one glow; a pool whose prefab has its pool component on a child hands out instances;
        // a missile flying off the side of the screen goes back to its pool
        [Fact]
        public void PooledEnemiesDieOnceAndReturnToTheirPool()
        {
            Open();
            Begin();
            ObjectPool pool = PoolManager.Instance.GetPool(Pool.Enemy_Plane_Mig_21);
            var far = new Vector3(0f, 500f, 0f);
            // The instance is taken at y 500, out of play. Reset followed by a step readies it as
            // a live enemy.
            GameObject plane = pool.GetInstance(far, Quaternion.identity);
            var enemy = plane.GetComponent<EnemyNormal>();
            enemy.Reset();
            Host.Step();
            int deaths = 0;
            enemy.OnDamagebaleDied += () => deaths++;
            enemy.isInvincible = true;
            // Worked through: 50 damage while invincible leaves the ratio at 1, and 60 afterwards
            // leaves 0.4. The next 60 empties it and raises OnDamagebaleDied. The final 60 lands
            // on a dead enemy, so deaths stays at 1. Death deactivates the plane and activates
            // three stars.
            enemy.TakeDamage(50);
            Assert.Equal(1f, enemy.GetHpRatio());
            enemy.isInvincible = false;
            enemy.TakeDamage(60);
            Assert.Equal(0.4f, enemy.GetHpRatio(), 3);
            enemy.TakeDamage(60);
            enemy.TakeDamage(60);
            Assert.Equal(0f, enemy.GetHpRatio());
            Assert.Equal(1, deaths);
            Assert.False(plane.activeSelf);
            Assert.Equal(3, PoolManager.Instance.transform.Find("Pool_Star").Cast<Transform>().Count(t => t.gameObject.activeSelf));

            // The dead plane is the first instance handed out again. maxInstanceCount minus one
            // more instances fit, and one beyond the bound returns null. GetPool also returns null
            // for Enemy_Tank.
            Assert.Same(plane, pool.GetInstance(far, Quaternion.identity));
            for (int i = 1; i < pool.maxInstanceCount; i++)
            {
                Assert.NotNull(pool.GetInstance(far, Quaternion.identity));
            }
            Assert.Null(pool.GetInstance(far, Quaternion.identity));
            Assert.Null(PoolManager.Instance.GetPool(Pool.Enemy_Tank));

            // With dropsLoot set, two resets in a row must leave exactly one ParticleSystem,
            // inactive children included.
            enemy.dropsLoot = true;
            enemy.Reset();
            enemy.Reset();
            Assert.Single(plane.GetComponentsInChildren<ParticleSystem>(true));
            // The chest's PoolObject is on its Lid child rather than the root. An ObjectPool built
            // straight from it must still return an instance.
            var chest = Scenes.Prefab("Chest");
            Scenes.Make("Lid", chest.transform, typeof(PoolObject));
            Assert.NotNull(new ObjectPool(1, 2, chest, PoolManager.Instance.transform).GetInstance(far, Quaternion.identity));

            Vector3 centre = Camera.main.transform.position;
            // Rotated -90 degrees about z, the missile starts at the camera centre and heads
            // sideways. It must be deactivated within 3 seconds.
            var missile = PoolManager.Instance.GetPool(Pool.Bullet_Missile).GetInstance(new Vector3(centre.x, centre.y, 0f), Quaternion.Euler(0f, 0f, -90f)).GetComponent<Missile>();
            missile.maximumSpeed = 20f;
            missile.Reset();
            Assert.True(RunUntil(() => !missile.gameObject.activeSelf, 3f));
        }

        // rules: a missile launcher modified for its spawn gets its own stats back when it is reset
        [Fact]
        public void ModifiedMissileLauncherGetsItsStatsBackOnReset()
        {
            Open();
            // The values set before Modify act as the launcher's own stats. Modify overwrites all
            // five. Reset restores them, including Player as the targetType, which was never set
            // explicitly.
            var launcher = Scenes.Make("Launcher", null).AddComponent<SAM>();
            launcher.forwardForce = 20f;
            launcher.lateralForce = 60f;
            launcher.maximumSpeed = 20f;
            launcher.damage = 15;
            var modifier = launcher.gameObject.AddComponent<MissileLauncherModifier>();
            modifier.forwardForce = modifier.lateralForce = modifier.maximumSpeed = 5f;
            modifier.attackDamage = 1;
            modifier.targetType = Enums.EnemyTargetType.Escort;
            modifier.Modify(launcher.gameObject);
            Assert.Equal(new object[] { 5f, 5f, 5f, 1, Enums.EnemyTargetType.Escort },
                new object[] { launcher.forwardForce, launcher.lateralForce, launcher.maximumSpeed, launcher.damage, launcher.targetType });
            launcher.Reset();
            Assert.Equal(new object[] { 20f, 60f, 20f, 15, Enums.EnemyTargetType.Player },
                new object[] { launcher.forwardForce, launcher.lateralForce, launcher.maximumSpeed, launcher.damage, launcher.targetType });
        }

        // rules: a colliding enemy hurts the player and dies; at low hp a merciful enemy's death drops health that heals
        [Fact]
        public void RammedPlanesHurtAndTheMercifulOneDropsHealth()
        {
            // Mercy is static, so it is cleared before Open to stop an earlier test's true value
            // carrying over.
            EnemyBase.Mercy = false;
            Open(() =>
            {
                Scenes.Level(Harmless(), null);
                MoveSpawner("TankSpawner", 1000f);
            });
            Begin();
            Func<float> hp = () => PlayerDamageable.Instance.GetHpRatio();
            // Each step steers toward the first active plane, measured from the camera, or 10
            // units ahead when none is active, so the player rams it.
            Action ram = () =>
            {
                GameObject plane = Active("CollidingEnemy").FirstOrDefault();
                Vector3 p = plane ? plane.transform.position - Camera.main.transform.position : new Vector3(0f, 10f, 0f);
                Aim(p.x, p.y);
            };
            // Each ram costs 0.4 of the ratio, taking it from 1 to 0.6 and then from 0.6 to 0.2.
            // At 0.2 Mercy is on. After 0.2 more seconds a health pickup has raised the ratio to
            // 0.3, Mercy is off again, and the second AudioSource has played HealthPickup.
            Assert.True(RunUntil(() => hp() < 1f, 12f, ram));
            Assert.Equal(0.6f, hp(), 3);
            Assert.True(RunUntil(() => hp() < 0.6f, 6f, ram));
            Assert.Equal(0.2f, hp(), 3);
            Assert.True(EnemyBase.Mercy);
            Run(0.2f);
            Assert.Equal(0.3f, hp(), 3);
            Assert.False(EnemyBase.Mercy);
            Assert.Contains("HealthPickup", GameObject.Find("AudioManager").GetComponents<AudioSource>()[1].played);
            Assert.Equal(25f, ObjectiveManager.Instance.DestroyedEnemyPercent());
        }
    }
}
