/*
 * Builds small scenes directly with Host.Build and steps them to check standalone effect, HUD and
 * helper components. Covered are menu and HUD animation, scenery motion, math helpers, loot crates
 * and damage healing. Level adds the pickup pools and star manager that loot needs. Shoot drops a
 * damaging bullet at a point, where any collider placed there is expected to be hit.
 * Random.InitState(0) fixes the seed in the scene tests.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Id = PoolManager.PooledObject;

namespace Game.Tests;

public class EffectsTests : EngineTest
{
    /// <summary>
    /// Binding flags for reaching non-public instance members by reflection; Gizmos uses them.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    static T Make<T>(string name, params System.Type[] types) where T : Component => new GameObject(name, types).AddComponent<T>();

    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, actual.ToString());

    /// <summary>
    /// Invokes a component's OnDrawGizmos through reflection even when it is non-public, so editor
    /// drawing code runs under test.
    /// </summary>
    static void Gizmos(MonoBehaviour b) => b.GetType().GetMethod("OnDrawGizmos", Any).Invoke(b, null);

    // the pickup pools and stars, set up as GameController.Initialize does
    static void Level(System.Action build)
    {
        // Prefab slot 0 stays null with counts of 0. Slots 1 to 3 hold the star, fire-rate and
        // health pickups, with the star pool bounded at 9 instances and the others at 1.
        // PoolManager and StarManager are initialized only after Build has created them.
        Host.Build(() =>
        {
            var pools = Make<PoolManager>("PoolManager");
            pools.prefabs = new GameObject[4];
            pools.initialCounts = new[] { 0, 3, 1, 1 }; pools.maxInstanceCounts = new[] { 0, 9, 1, 1 };
            var ids = new[] { Id.Pickup_Star, Id.Pickup_FireRate, Id.Pickup_Health };
            for (int i = 0; i < 3; i++)
            {
                var go = Scenes.Prefab(ids[i].ToString(), typeof(BoxCollider2D), typeof(Animation), i == 0 ? typeof(Star) : typeof(PickupBase));
                go.GetComponent<PickupBase>().poolID = ids[i];
                pools.prefabs[i + 1] = go;
            }
            Make<StarManager>("Stars", typeof(Text), typeof(Animation));
            build();
        });
        PoolManager.Instance.Initialize(true);
        StarManager.Instance.Initialize();
    }

    static void Shoot(Vector3 at, int damage = 100, Id from = Id.None)
    {
        // The bullet gets the EnemyBullet tag only when a source pool id is passed. The default
        // Id.None leaves it untagged.
        var bullet = Make<BulletBase>("Bullet", typeof(BoxCollider2D));
        bullet.transform.position = at;
        if (from != Id.None) bullet.tag = "EnemyBullet";
        bullet.Damage = damage; bullet.poolID = from;
    }

    [Fact]
    public void MenuAndHudEffectsRun()
    {
        Random.InitState(0);
        Transform blob = null, radar = null, grid = null; Image pulse = null, black = null; Text fps = null; Animation blip = null; AudioManager audio = null;
        Host.Build(() =>
        {
            audio = Make<AudioManager>("Audio");
            audio.clips = new[] { Scenes.Sound("RadarBip") };
            Make<RadarBip>("Bip");
            var m = Make<MenuColor>("Blob");
            m.minX = m.minY = -1; m.maxX = m.maxY = 1; m.moveSpeed = 2; m.rotateSpeed = 90;
            blob = m.transform;
            var p = Make<UI_Pulse>("Glow", typeof(Image));
            p.delayBeforeStart = 0.5f; p.minValue = 0.2f; p.maxValue = 0.9f;
            pulse = p.GetComponent<Image>();
            fps = Make<FPS>("FPS", typeof(Text)).GetComponent<Text>();
            black = new GameObject("Black", typeof(Image)).GetComponent<Image>();
            black.gameObject.SetActive(false);
            Scenes.Set(Scenes.Set(Make<FadeBlackOut>("Fader"), "black", black), "fadeDuration", 1f);
            radar = new GameObject("Radar").transform;
            var a = Make<AniamtionDelay>("Blip");
            a.radar = radar; a.radarRotation = 90;
            blip = Scenes.Clips(a.gameObject, "Blip");
            var g = Make<GridAcceleration>("Grid");
            g.minX = -0.8f; g.maxX = 1; g.minY = -1; g.maxY = 1.5f;
            grid = g.transform;
        });
        // The play log of the audio manager's second AudioSource counts radar bips.
        var bips = audio.GetComponents<AudioSource>()[1].played;
        Host.SetAcceleration(new Vector3(0.2f, -0.4f, 0));
        // The FPS text later reads "50.00", so 25 steps are half a second. That is half of the 1
        // second fade, and the black overlay's alpha sits near 0.5.
        Host.Step(25);
        Assert.InRange(black.color.a, 0.4f, 0.6f);
        Assert.Equal(0.2f, pulse.crossFadeTarget);
        // Driven by the acceleration set above, the grid is at (-0.5, 1) after 25 steps. After 50
        // steps it is held at its minX and maxY bounds, (-0.8, 1.5).
        Near(new Vector3(-0.5f, 1, 0), grid.position);
        Assert.Empty(blip.played);
        // The radar is turned to 70 degrees while the blip's radarRotation is 90. Blip must then
        // have played within the next 25 steps.
        radar.rotation = Quaternion.Euler(0, 0, 70);
        Host.Step(25);
        Assert.Equal(3, bips.Count);
        Assert.Equal(0.2f, pulse.crossFadeTarget);
        Assert.Equal("50.00", fps.text);
        Assert.Equal(Color.black, fps.color);
        Near(new Vector3(-0.8f, 1.5f, 0), grid.position);
        Assert.Contains("Blip", blip.played);
        // After 210 more steps the fade has finished at alpha 0 and the pulse targets its maximum
        // of 0.9. The blob, bounded by ±1, stays within 1.5 of the origin.
        Host.Step(210);
        Assert.Equal(4, bips.Count);
        Assert.Equal(0.9f, pulse.crossFadeTarget);
        Assert.Equal(0f, black.color.a);
        Assert.True(blob.position.magnitude < 1.5f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SceneEffectsRun()
    {
        Random.InitState(0);
        Transform osc = null, spin = null, upright = null, shadow = null;
        Renderer scroll = null, rail = null, order = null; TreeRotator tree = null; PatternDisplay pattern = null;
        Level(() =>
        {
            Make<Messaging.MessageDispatcher>("Dispatcher");
            Make<EnemyRegistry>("Registry");
            Make<EnemyBoss>("Boss", typeof(BoxCollider2D)).type = EnemyBoss.BossType.Stationary;
            var o = Make<Oscillate>("Cloud");
            o.amplitude = Vector3.right; o.frequency = Vector3.right * Mathf.PI;
            osc = o.transform;
            spin = Make<Rotate>("Radar").transform;
            spin.position = Vector3.up * 5;
            upright = Scenes.Make("Label", spin).AddComponent<FixedRotation>().transform;
            shadow = Scenes.Make("Shadow", spin).AddComponent<EnemyShadow>().transform;
            shadow.position = new Vector3(1, 4, 0);
            scroll = Make<TextureOffset>("Sea", typeof(MeshRenderer)).GetComponent<Renderer>();
            rail = Make<TankRailTextureOffset>("Rail", typeof(MeshRenderer)).GetComponent<Renderer>();
            rail.sharedMaterials = new[] { new Material(), new Material() };
            order = Make<SetRenderOrder>("Glow", typeof(MeshRenderer)).GetComponent<Renderer>();
            order.sharedMaterial = scroll.sharedMaterial = new Material();
            tree = Make<TreeRotator>("Tree");
            pattern = Make<PatternDisplay>("Pattern");
            Scenes.Make("A", pattern.transform).transform.position = Vector3.up;
            Scenes.Make("B", pattern.transform).transform.position = Vector3.right;
        });
        // Half a second in, the cloud is at Vector3.right and the radar reads 300 degrees. Its
        // FixedRotation child stays at 0. The shadow child keeps its world position and has an
        // identity local rotation.
        Host.Step(25);
        Near(Vector3.right, osc.position);
        Assert.Equal(300f, spin.eulerAngles.z, 2);
        Assert.Equal(0f, upright.eulerAngles.z, 2);
        Near(new Vector3(1, 4, 0), shadow.position);
        Assert.Equal(Quaternion.identity, shadow.localRotation);
        // Both texture offsets have moved 0.35 in half a second, the rail's second material in
        // negative x. SetRenderOrder has raised the render queue to 10000.
        Near(new Vector2(0.35f, 0.35f), scroll.material.GetTextureOffset("_MainTex"));
        Near(new Vector2(-0.35f, 0), rail.materials[1].GetTextureOffset("_MainTex"));
        Assert.Equal(10000, order.material.renderQueue);
        Shoot(Vector3.zero);
        Host.Step(5);
        Assert.Equal(Vector2.zero, rail.materials[1].GetTextureOffset("_MainTex"));
        // With rotate set, the first gizmo pass turns the tree away from identity and a second
        // pass leaves that rotation as it was.
        tree.rotate = true;
        Gizmos(tree);
        var turned = tree.transform.rotation;
        Gizmos(tree);
        Assert.True(turned != Quaternion.identity && turned == tree.transform.rotation);
        // Nodes follows the children's current positions: after moving B to Vector3.down and one
        // gizmo pass, it returns up then down.
        pattern.transform.GetChild(1).position = Vector3.down;
        Gizmos(pattern);
        Assert.Equal(new[] { Vector3.up, Vector3.down }, pattern.Nodes());
        Utility.Visualization.DrawCircle(Vector3.zero, 1, 8, Color.red);
    }

    [Fact]
    public void HelpersRotateIntersectInterceptAndDelay()
    {
        // Worked example: (2, 1) is offset (1, 0) from the pivot (1, 1). Turning that 90 degrees
        // counter-clockwise gives (0, 1), so the result is (1, 2).
        Near(new Vector2(1, 2), Utility.Math.RotateAround(new Vector2(2, 1), 90, Vector2.one));
        // The plane has normal (1, 1, 0) and passes through (2, 0, 0). The returned line must
        // reach that point at parameter 2√2.
        var line = Utility.Math.PlaneIntersectXY(new Plane(new Vector3(1, 1, 0), Vector3.right * 2));
        Near(Vector3.right * 2, line.Evaluate(2 * Mathf.Sqrt(2)));
        Projectile shot = null; Mover plane = null; bool waited = false;
        Host.Build(() =>
        {
            plane = Make<Mover>("Plane", typeof(Rigidbody2D));
            plane.transform.position = Vector3.up * 4;
            plane.initialVel = Vector2.right * 3;
            shot = Make<Projectile>("Shot", typeof(Rigidbody2D));
            shot.target = plane.gameObject; shot.s1 = 5;
        });
        // The 0.5 second Delay has not finished after 24 steps (0.48 s) but has after 50 (1 s).
        IEnumerator Wait() { yield return Utility.Time.Delay(0.5f); waited = true; }
        shot.StartCoroutine(Wait());
        Host.Step(24);
        Assert.False(waited);
        Host.Step(26);
        Assert.True(waited);
        // In that second the plane moves from (0, 4) at velocity (3, 0) and reaches (3, 4). The
        // projectile, with s1 of 5, has met it there.
        Near(new Vector3(3, 4, 0), shot.transform.position);
        Near(new Vector3(3, 4, 0), plane.transform.position);
    }

    [Fact]
    public void LootCratesDieLeavingDecalAndPickupChosenByWeight()
    {
        Level(() =>
        {
            for (int i = 0; i < 2; i++)
            {
                // lootChances is {i, 1 - i}. Crate 0 at the origin gets {0, 1} and must drop
                // health; crate 1 at x 3 gets {1, 0} and must drop fire rate. An emptyChance of 0
                // rules out dropping nothing.
                var crate = Make<LootDropper>("Crate", typeof(BoxCollider2D));
                crate.transform.position = Vector3.right * 3 * i;
                Scenes.Set(crate, "lootIDs", new[] { Id.Pickup_FireRate, Id.Pickup_Health });
                Scenes.Set(Scenes.Set(crate, "lootChances", new[] { i, 1 - i }), "emptyChance", 0f);
            }
            // Only the crate that Find returns, the one at the origin, gets a DecalOnDeath.
            Scenes.Set(GameObject.Find("Crate").AddComponent<DecalOnDeath>(), "explosionDecal", Scenes.Prefab("Crater"));
        });
        Shoot(Vector3.zero);
        Shoot(Vector3.right * 3);
        Host.Step();
        Near(Vector3.zero, GameObject.Find("Pickup_Health_0").transform.position);
        Near(Vector3.right * 3, GameObject.Find("Pickup_FireRate_0").transform.position);
        var decal = GameObject.Find("Crater(Clone)");
        // The decal is renamed before searching again. The null that follows shows there was a
        // single Crater(Clone) and that both crates are gone.
        decal.name = "Crater";
        Near(Vector3.zero, decal.transform.position);
        Assert.Null(GameObject.Find("Crater(Clone)") ?? GameObject.Find("Crate"));
    }

    [Fact]
    public void DoubleJeopardyHealsHalfAFirstHitAndAllOfARepeat()
    {
        PlayerDamageable player = null;
        Host.Build(() => player = Make<PlayerDamageable>("Player", typeof(BoxCollider2D), typeof(DoubleJeopardy)));
        // Two 20-damage turret bullets and one 20-damage missile bullet land in the same step.
        // With DoubleJeopardy present, the ratio ends at 0.8.
        Shoot(Vector3.zero, 20, Id.Bullet_Turret);
        Shoot(Vector3.zero, 20, Id.Bullet_Turret);
        Shoot(Vector3.zero, 20, Id.Bullet_Missile);
        Host.Step();
        Assert.Equal(0.8f, player.GetHpRatio());
    }
}
