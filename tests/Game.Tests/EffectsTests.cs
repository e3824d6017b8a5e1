using Action = System.Action;
using Type = System.Type;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class EffectsTests : EngineTest
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static T Set<T>(T o, string field, object value)
        {
            o.GetType().GetField(field, Any).SetValue(o, value);
            return o;
        }

        static T Make<T>(string name, Transform parent = null, params Type[] types) where T : Component
        {
            return Scenes.Make(name, parent, types).AddComponent<T>();
        }

        static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
        }

        static void Gizmos(MonoBehaviour b) { b.GetType().GetMethod("OnDrawGizmos", Any).Invoke(b, null); }

        // a level's pools and stars, set up as GameController.Initialize does
        static void Level(Action build)
        {
            Host.Build(() =>
            {
                var pools = Make<PoolManager>("PoolManager");
                pools.prefabs = new GameObject[4];
                pools.initialCounts = new[] { 0, 3, 1, 1 };
                pools.maxInstanceCounts = new[] { 0, 9, 1, 1 };
                var ids = new[] { PoolManager.PooledObject.Pickup_Star, PoolManager.PooledObject.Pickup_FireRate, PoolManager.PooledObject.Pickup_Health };
                for (int i = 0; i < 3; i++)
                {
                    var pickup = Scenes.Prefab(ids[i].ToString(), typeof(BoxCollider2D), typeof(Animation), i == 0 ? typeof(Star) : typeof(PickupBase)).GetComponent<PickupBase>();
                    pickup.poolID = ids[i];
                    pools.prefabs[i + 1] = pickup.gameObject;
                }
                Make<StarManager>("Stars", null, typeof(Text), typeof(Animation));
                build();
            });
            PoolManager.Instance.Initialize(true);
            StarManager.Instance.Initialize();
        }

        static void Shoot(Vector3 at, int damage = 100, string tag = "Untagged", PoolManager.PooledObject from = PoolManager.PooledObject.None)
        {
            var bullet = Make<BulletBase>("Bullet", null, typeof(BoxCollider2D));
            bullet.transform.position = at;
            bullet.gameObject.tag = tag;
            bullet.Damage = damage;
            bullet.poolID = from;
        }

        // E1
        [Fact]
        public void MenuAndHudEffectsRun()
        {
            Random.InitState(0);
            MenuColor blob = null; Image pulse = null, black = null; Text fps = null;
            Transform radar = null; Animation blip = null; Transform grid = null; AudioManager audio = null;
            Host.Build(() =>
            {
                audio = Make<AudioManager>("Audio");
                audio.clips = new[] { Scenes.Sound("RadarBip") };
                Make<RadarBip>("Radar sound");
                blob = Make<MenuColor>("Blob");
                blob.minX = blob.minY = -1; blob.maxX = blob.maxY = 1; blob.moveSpeed = 2; blob.rotateSpeed = 90;
                var p = Make<UI_Pulse>("Glow", null, typeof(Image));
                p.delayBeforeStart = 0.5f; p.minValue = 0.2f; p.maxValue = 0.9f;
                pulse = p.GetComponent<Image>();
                fps = Make<FPS>("FPS", null, typeof(Text)).GetComponent<Text>();
                black = Scenes.Make("Black", null, typeof(Image)).GetComponent<Image>();
                black.gameObject.SetActive(false);
                Set(Set(Make<FadeBlackOut>("Fader"), "black", black), "fadeDuration", 1f);
                radar = Scenes.Make("Radar", null).transform;
                var delay = Make<AniamtionDelay>("Blip");
                delay.radar = radar; delay.radarRotation = 90;
                blip = Scenes.Clips(delay.gameObject, "Blip");
                var g = Make<GridAcceleration>("Grid");
                g.minX = -0.8f; g.maxX = 1; g.minY = -1; g.maxY = 1.5f;
                grid = g.transform;
            });
            Host.SetAcceleration(new Vector3(0.2f, -0.4f, 0));
            for (int i = 0; i < 260; i++)
            {
                Host.Step();
                Assert.InRange(blob.transform.position.x, -1.05f, 1.05f);
                Assert.InRange(blob.transform.position.y, -1.05f, 1.05f);
                if (i == 24)
                {
                    Assert.InRange(black.color.a, 0.4f, 0.6f);
                    Assert.Equal(1f, pulse.crossFadeTarget);
                    Near(new Vector3(-0.5f, 1, 0), grid.position);
                    Assert.Empty(blip.played);
                    radar.rotation = Quaternion.Euler(0, 0, 70);
                }
                if (i == 49)
                {
                    Assert.Equal(3, audio.GetComponents<AudioSource>()[1].played.Count);
                    Assert.Equal(0.2f, pulse.crossFadeTarget);
                    Assert.Equal(4f, pulse.crossFadeDuration);
                    Assert.Equal("50.00", fps.text);
                    Assert.Equal(Color.black, fps.color);
                    Near(new Vector3(-0.8f, 1.5f, 0), grid.position);
                    Assert.Contains("Blip", blip.played);
                }
            }
            Assert.Equal(4, audio.GetComponents<AudioSource>()[1].played.Count);
            Assert.Equal(0.9f, pulse.crossFadeTarget);
            Assert.Equal(0f, black.color.a);
            Host.FrameTime = 0.2f;
            Host.Step(6);
            Assert.Equal("5.00", fps.text);
            Assert.Equal(Color.red, fps.color);
            Assert.Empty(Host.Errors);
        }

        // E2
        [Fact]
        public void SceneEffectsRun()
        {
            Random.InitState(0);
            Transform osc = null, spin = null, upright = null, shadow = null, tree = null;
            Renderer scroll = null, rail = null, order = null; PatternDisplay pattern = null;
            Level(() =>
            {
                Make<Messaging.MessageDispatcher>("Dispatcher");
                Make<EnemyRegistry>("Registry");
                var boss = Make<EnemyBoss>("Boss", null, typeof(BoxCollider2D));
                boss.type = EnemyBoss.BossType.Stationary;
                boss.transform.position = Vector3.left * 9;
                var o = Make<Oscillate>("Cloud");
                o.transform.position = Vector3.up * 5;
                o.amplitude = Vector3.right; o.frequency = Vector3.right * Mathf.PI;
                osc = o.transform;
                spin = Make<Rotate>("Radar").transform;
                upright = Make<FixedRotation>("Label", spin).transform;
                shadow = Make<EnemyShadow>("Shadow", spin).transform;
                shadow.position = new Vector3(1, -1, 0);
                scroll = Make<TextureOffset>("Sea", null, typeof(MeshRenderer)).GetComponent<Renderer>();
                rail = Scenes.Make("Rail", null, typeof(MeshRenderer)).GetComponent<Renderer>();
                rail.sharedMaterials = new[] { new Material(), new Material() };
                rail.gameObject.AddComponent<TankRailTextureOffset>();
                order = Scenes.Make("Glow", null, typeof(MeshRenderer)).GetComponent<Renderer>();
                order.sharedMaterial = scroll.sharedMaterial = new Material();
                order.gameObject.AddComponent<SetRenderOrder>();
                tree = Make<TreeRotator>("Tree").transform;
                pattern = Make<PatternDisplay>("Pattern");
                Scenes.Make("A", pattern.transform).transform.position = Vector3.up;
                Scenes.Make("B", pattern.transform).transform.position = Vector3.right;
            });
            Host.Step(25);
            Near(new Vector3(1, 5, 0), osc.position);
            Assert.Equal(300f, spin.eulerAngles.z, 2);
            Assert.Equal(0f, upright.eulerAngles.z, 2);
            Near(new Vector3(1, -1, 0), shadow.position);
            Assert.Equal(Quaternion.identity, shadow.localRotation);
            Near(new Vector2(0.35f, 0.35f), scroll.material.GetTextureOffset("_MainTex"));
            Near(new Vector2(-0.35f, 0), rail.materials[1].GetTextureOffset("_MainTex"));
            Assert.Equal(10000, order.material.renderQueue);
            Shoot(Vector3.left * 9);
            Host.Step(5);
            Assert.Equal(Vector2.zero, rail.materials[1].GetTextureOffset("_MainTex"));

            tree.GetComponent<TreeRotator>().rotate = true;
            Gizmos(tree.GetComponent<TreeRotator>());
            float angle = tree.eulerAngles.z;
            Gizmos(tree.GetComponent<TreeRotator>());
            Assert.NotEqual(0f, angle);
            Assert.Equal(angle, tree.eulerAngles.z);
            pattern.transform.GetChild(1).position = Vector3.down;
            Gizmos(pattern);
            Assert.Equal(new Vector3[] { Vector3.up, Vector3.down }, pattern.Nodes());
            Utility.Visualization.DrawCircle(Vector3.zero, 1, 8, Color.red);
            Assert.Empty(Host.Errors);
        }
    }
}
