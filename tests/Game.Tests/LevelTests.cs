/*
 * Plays the level scene frame by frame with a simulated pointer and keyboard, then checks the
 * rules of a run: the start and descent, following and half-pausing, a boss fight by phases,
 * completion, game over, saved objectives and invincibility. LevelTest registers do-nothing Splash
 * and Menu scenes, seeds UnityEngine.Random, and provides helpers that aim relative to the camera
 * and step frames by seconds or until a condition holds. Tests change spawners and prefabs only
 * inside the build action passed to Open, which runs when the scene opens, before the first step.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Pool = PoolManager.PooledObject;

namespace Game.Tests
{
    /// <summary>Opens the example's level scene (build index 2), by default with the player made from the tests' PlayerStats
    /// (a fast cannon, missiles, a magnet), and plays it as a player would.</summary>
    public abstract class LevelTest : EngineTest
    {
        /// <summary>
        /// Read from PlayerSpawner after the first frame. Later, Unity's destroyed-object check on
        /// it tells whether the player died.
        /// </summary>
        protected Player player;

        protected void Open(Action build = null)
        {
            // A fixed seed makes UnityEngine.Random give the same draws on every run, so the
            // counts and timings asserted below repeat.
            UnityEngine.Random.InitState(3);
            Host.AddScene("Splash", () => { });
            Host.AddScene("Menu", () => { });
            // Without a build action, the level is made from DebugStats with null as the second
            // argument.
            Host.AddScene("Level1", build ?? (() => Scenes.Level(Scenes.DebugStats(), null)));
            Host.OpenScene("Level1");
            Host.Step();
            player = PlayerSpawner.Instance.Player;
        }

        /// <summary>The first press, then the descent.</summary>
        protected void Begin(float x = 0f)
        {
            // Holds the press 14 units below the camera centre at the given x, then runs 1.2 s. G1
            // shows the descent lasts longer than 0.5 s and that the cannon is on by 1.2 s.
            Aim(x, -14f);
            Host.PressMouse();
            Run(1.2f);
        }

        /// <summary>Points at a place given relative to the camera's centre on the play plane.</summary>
        protected static void Aim(float x, float y)
        {
            Vector3 camera = Camera.main.transform.position;
            // The point lies on the z = 0 plane. For example, with the camera at y = 20, Aim(8,
            // -14) targets world (8, 5.5, 0), because of the extra 0.5 subtracted.
            Host.MoveMouse(Camera.main.WorldToScreenPoint(new Vector3(x, camera.y + y - 0.5f, 0f)));
        }

        /// <summary>The level with the tank right at the start, leading its aim with an interceptor; the player off to its side.</summary>
        protected void OpenUnderTankFire(PlayerStats stats)
        {
            Open(() =>
            {
                Scenes.Level(stats, null);
                // Places the tank spawner at y = 32, close to the start, and adds an Interceptor
                // to the prefab, so the tanks it spawns carry it.
                GameObject.Find("TankSpawner").transform.position = new Vector3(0f, 32f, 0f);
                Find<Spawner>("TankSpawner").spawneePrefab.AddComponent<Interceptor>();
            });
            Begin(8f);
        }

        /// <summary>
        /// Rounds seconds to whole frames. For example, 1.2 s at a 0.02 s frame time is 60 steps.
        /// </summary>
        protected static void Run(float seconds) { Host.Step((int)Math.Round(seconds / Host.FrameTime)); }

        protected static bool RunUntil(Func<bool> done, float seconds, Action each = null)
        {
            // The condition is checked before each step and once more at the end, so the result is
            // that final check. The each action runs before every step, for example to re-aim.
            for (int i = 0; i < seconds / Host.FrameTime && !done(); i++)
            {
                each?.Invoke();
                Host.Step();
            }
            return done();
        }

        /// <summary>The y of the camera's top edge on the play plane.</summary>
        protected static float CameraTop() { return Camera.main.transform.position.y + 50f * Mathf.Tan(30f * Mathf.Deg2Rad); }

        /// <summary>
        /// FindGameObjectsWithTag returns only active objects, so pooled objects that are switched
        /// off are not counted.
        /// </summary>
        protected static GameObject[] Active(string tag) { return GameObject.FindGameObjectsWithTag(tag); }
    }

    public class LevelTests : LevelTest
    {
        // G1: the player and pools are set up from PlayerStats; the first press starts the camera, the descent, then the cannon
        [Fact]
        public void G1_FirstPressBeginsTheLevelThePlayerDescendsThenFires()
        {
            PlayerPrefs.SetInt("Stars", 12);
            Open();
            var cannon = player.GetComponentInChildren<MainCannon>();
            Assert.Equal(20, cannon.damage);
            Assert.Equal("PlayerBullet4", PoolManager.Instance.GetPool(Pool.Bullet_Default).prefab.name);
            Assert.NotNull(player.GetComponent<Magnet>());
            Assert.Equal("12", Find<Text>("Stars").text);
            Run(0.5f);
            // Until the first press the camera stays at y = 0.
            Assert.Equal(0f, Camera.main.transform.position.y);

            Aim(0f, -14f);
            Host.PressMouse();
            Run(0.5f);
            Assert.True(ShmupCamera.Instance.isMoving);
            // Half a second into the descent, the Jet child is still set back along z and the
            // cannon is off. By 1.2 s the Jet is at z = 0 and the cannon fires.
            Assert.InRange(player.transform.Find("Jet").localPosition.z, -40f, -10f);
            Assert.False(cannon.enabled);
            Run(0.7f);
            Assert.True(Camera.main.transform.position.y > 10f);
            Assert.Equal(0f, player.transform.Find("Jet").localPosition.z, 3);
            Assert.True(cannon.enabled);
            Assert.Contains(PoolManager.Instance.transform.Find("Pool_PlayerBullet4").Cast<Transform>(), b => b.gameObject.activeSelf);
            var audio = GameObject.Find("AudioManager").GetComponents<AudioSource>();
            Assert.Contains("Descending", audio[1].played);
            Assert.True(audio[2].isPlaying);
        }

        // G2: the player follows the pointer inside the view, rolling; release half-pauses, a press resumes; keys
        [Fact]
        public void G2_PlayerFollowsThePointerAndPausesOnRelease()
        {
            Open();
            Begin();
            Transform jet = player.transform.Find("Jet");
            // Screen.width - 1 is the right edge. The player stops rightMargin inside the view's
            // half-width instead.
            Host.MoveMouse(new Vector3(Screen.width - 1, 300f, 0f));
            Host.Step(3);
            Assert.True(Mathf.DeltaAngle(0f, jet.localEulerAngles.y) < -10f);
            Run(1f);
            // Half the view's width on the play plane is 28.87 scaled by the aspect ratio, for
            // example about 16.24 on a 9:16 screen.
            float half = 50f * Mathf.Tan(30f * Mathf.Deg2Rad) * Screen.width / Screen.height;
            Assert.Equal(half - player.rightMargin, player.transform.position.x - Camera.main.transform.position.x, 1);

            var pauseMenu = GameObject.Find("PauseMenu");
            Host.ReleaseMouse();
            Run(0.5f);
            // Releasing sets timeScale to 0.08 and scales fixedDeltaTime with it: 0.02 * 0.08 =
            // 0.0016.
            Assert.Equal(0.08f, Time.timeScale, 3);
            Assert.Equal(0.02f * 0.08f, Time.fixedDeltaTime, 4);
            Assert.True(GameObject.Find("PauseMenu").activeSelf);
            Assert.NotNull(GameObject.Find("Ability0"));

            // a press on a pause button is not the game's; released away from it, the button does nothing
            InGameUI ui = InGameUI.Instance;
            Host.MoveMouse(GameObject.Find("RetryButton").transform.position);
            Host.PressMouse();
            Run(0.2f);
            Assert.Equal(0.08f, Time.timeScale, 3);
            Aim(0f, -10f);
            Host.ReleaseMouse();
            Host.Step();
            // A retry would rebuild the scene and its InGameUI, as G8 shows. The same instance
            // means no retry happened.
            Assert.Same(ui, InGameUI.Instance);
            Host.PressMouse();
            Run(0.5f);
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(GameObject.Find("PauseMenu"));

            Key(KeyCode.KeypadPlus);
            // KeypadPlus raises timeScale from 1 to 1.5, and fixedDeltaTime follows at 0.03. Three
            // KeypadMinus presses end at 0.5.
            Assert.Equal(1.5f, Time.timeScale);
            Assert.Equal(0.03f, Time.fixedDeltaTime, 4);
            for (int i = 0; i < 3; i++) Key(KeyCode.KeypadMinus);
            Assert.Equal(0.5f, Time.timeScale);
            Key(KeyCode.Escape);
            Assert.True(Application.quitRequested);
        }

        static Animator EndMenu() { return Find<Animator>("LevelEndMenu"); }

        /// <summary>
        /// Each phase is found by path under the boss, such as Phases/Phase2.
        /// </summary>
        static Transform Phase(EnemyBoss boss, int n) { return boss.transform.Find("Phases/Phase" + n); }

        // G7: the boss comes: the camera catches up, phases of slots one after another, then the boss; its death ends the level.
        // The screen's edge colliders stand apart from the camera: the camera carries them along as it catches up.
        [Fact]
        public void G7_BossFightPhaseByPhaseThenTheLevelCompletes()
        {
            Open(() =>
            {
                Scenes.Level(Scenes.DebugStats(), null);
                // Moving the boss spawner to y = 40 brings the boss within the test's few seconds.
                GameObject.Find("BossSpawner").transform.position = new Vector3(0f, 40f, 0f);
                foreach (string edge in new[] { "TopCollider", "BottomCollider", "GarbageCollector" })
                {
                    // SetParent(null, true) keeps their world place. After that, the TopCollider
                    // matching CameraTop shows that the camera moves them.
                    GameObject.FindWithTag(edge).transform.SetParent(null, true);
                }
            });
            Begin();
            var boss = Find<EnemyBoss>("Boss(Clone)");
            // The camera runs at 14 while catching up, then drops back to 10.
            Assert.Equal(14f, ShmupCamera.Instance.speed, 3);
            Run(0.5f);
            Assert.Equal(CameraTop(), GameObject.FindWithTag("TopCollider").transform.position.y, 2);
            Assert.True(RunUntil(() => ShmupCamera.Instance.speed == 10f, 4f));
            Assert.Equal(2, Phase(boss, 1).GetComponentsInChildren<Turret>().Length);
            Assert.Equal(5, Phase(boss, 1).GetComponentInChildren<Turret>().burstCount);
            Assert.Empty(Phase(boss, 2).GetComponentsInChildren<Turret>());

            Action aim = () =>
            {
                // Targets the first turret left, else the boss body. The x offset from the camera
                // is what Aim receives.
                Transform target = boss.GetComponentsInChildren<Turret>().Select(t => t.transform).FirstOrDefault() ?? boss.transform;
                Aim(target.position.x - Camera.main.transform.position.x, -14f);
            };
            Assert.True(RunUntil(() => Phase(boss, 1).GetComponentsInChildren<WeaponSlot>().Length == 0, 10f, aim));
            var turret = Phase(boss, 2).GetComponentInChildren<Turret>();
            Assert.Equal(3, turret.burstCount);
            Assert.Equal(10, turret.damage);
            // The boss's own collider stays off while phase 2 still has slots, and it turns on
            // once they are gone.
            Assert.False(boss.GetComponent<BoxCollider2D>().enabled);
            Assert.True(RunUntil(() => Phase(boss, 2).GetComponentsInChildren<WeaponSlot>().Length == 0, 10f, aim));
            Assert.True(boss.GetComponent<BoxCollider2D>().enabled);

            Assert.True(RunUntil(() => !boss, 10f, aim));
            // After the boss dies, LevelEndMarker has no parent. In the stationary-boss test it
            // keeps one.
            Assert.Null(GameObject.Find("LevelEndMarker").transform.parent);
            var cannon = player.GetComponentInChildren<MainCannon>();
            Assert.False(cannon.enabled);
            // LevelCompelete is the trigger name exactly as the end menu's Animator records it.
            Assert.True(RunUntil(() => EndMenu().triggers.Contains("LevelCompelete"), 5f));
            Assert.True(player.transform.position.y > Camera.main.transform.position.y);
        }

        // G8: a whole run: the level complete screen comes down onto the screen, the objectives saved for the level, the next level unlocked; the buttons
        [Fact]
        public void G8_LevelCompleteSavesObjectivesAndUnlocksTheNextLevel()
        {
            Open();
            Host.MoveMouse(Program.Pointer(0f));
            Host.PressMouse();
            int frame = 0;
            // Program.Pointer gives a pointer place for a time. Each frame moves the pointer to
            // the next time, for up to 40 s, until the end menu gets any trigger.
            Assert.True(RunUntil(() => EndMenu().triggers.Count > 0, 40f, () => Host.MoveMouse(Program.Pointer(++frame * Host.FrameTime))));
            Assert.Equal(new[] { "LevelCompelete" }, EndMenu().triggers);
            Run(1f);
            // A second after the trigger, every button of the end menu has come down inside the
            // screen's height.
            Assert.All(EndMenu().GetComponentsInChildren<Button>(), b => Assert.InRange(b.transform.position.y, 0f, Screen.height));
            InGameUI ui = InGameUI.Instance;
            Assert.Equal(PlayerPrefs.GetInt("Stars").ToString(), ui.txtStars.text);
            Assert.Equal(Color.green, ui.txtGameOver.color);
            Assert.Equal("100 %", GameObject.Find("KillStatus").GetComponentInChildren<Text>().text);
            Assert.Equal("ObjectiveDone", Find<Image>("NoDamageStatus").sprite.name);
            foreach (string objective in new[] { "2_KillObjective", "2_NoDamageObjective", "2_BombObjective" })
            {
                Assert.Equal(1, PlayerPrefs.GetInt(objective));
            }
            // Completing the level sets currentLevel to 2, which unlocks the next one. Rated reads
            // -1.
            Assert.Equal(2, PlayerPrefs.GetInt("currentLevel"));
            Assert.Equal(-1, PlayerPrefs.GetInt("Rated"));
            Assert.Contains("LevelCompelete", GameObject.Find("AudioManager").GetComponents<AudioSource>()[1].played);

            Host.ReleaseMouse();
            Host.Step();
            Tap("RetryButton");
            // Retry rebuilds the scene, so InGameUI.Instance is a new object.
            Assert.NotSame(ui, InGameUI.Instance);
            Assert.Equal("Level1", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        float UnderTankFire(PlayerStats stats)
        {
            OpenUnderTankFire(stats);
            // Waits up to 6 s for two BloodOverlay triggers, then reports the remaining health
            // ratio.
            Assert.True(RunUntil(() => Find<Animator>("BloodOverlay").triggers.Count == 2, 6f));
            return PlayerDamageable.Instance.GetHpRatio();
        }

        // G12 with M6: God turned on in the settings after the final level; the level started from level select takes no harm from rams
        [Fact]
        public void G12_GodToggleKeepsThePlayerOfTheNextLevelUnharmedByRams()
        {
            // With currentLevel at 7, level select starts Level7, so StartLevel waits 7.2 s of
            // loading.
            PlayerPrefs.SetInt("currentLevel", 7);
            Scenes.Register();
            Host.OpenScene("Menu");
            Host.Step();
            Tap("SettingsBt");
            Tap("GodBt");
            Key(KeyCode.Escape);
            Tap("StartBt");
            Host.Step(30);
            StartLevel(7.2f);
            Assert.Equal("Level7", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            player = PlayerSpawner.Instance.Player;

            int rams = 0;
            // Counts only damage reports that come from Enemy_Plane_Mig_21. The static event is
            // unsubscribed before the asserts, so the handler does not outlive the test.
            Action<int, Pool> rammed = (amount, id) => { if (id == Pool.Enemy_Plane_Mig_21) rams++; };
            PlayerDamageable.OnDamageReport += rammed;
            Begin();
            RunUntil(() => rams == 2, 15f, () =>
            {
                GameObject plane = Active("CollidingEnemy").FirstOrDefault();
                // Aims at the first colliding enemy's offset from the camera, or at the usual
                // start point when there is none.
                Vector3 p = plane ? plane.transform.position - Camera.main.transform.position : new Vector3(0f, -14f, 0f);
                Aim(p.x, p.y);
            });
            PlayerDamageable.OnDamageReport -= rammed;
            Assert.Equal(2, rams);
            Assert.Equal(1f, PlayerDamageable.Instance.GetHpRatio());
        }

        // G12: PlayerStats' invincibility keeps the player unharmed under fire; kinda-invincible heals back
        [Fact]
        public void G12_InvincibleStatsUnderFire()
        {
            PlayerStats stats = Scenes.DebugStats();
            stats.isInvincible = true;
            stats.missileLauncherStats = null;
            Assert.Equal(1f, UnderTankFire(stats));
            Assert.Null(player.GetComponentInChildren<MissileLauncher>());

            // Host.Reset gives the second half a fresh engine, like a new test. The same stats
            // object is reused with its flags switched.
            Host.Reset();
            stats.isInvincible = false;
            stats.isKindaInvincible = true;
            // Kinda-invincible leaves 0.95 of full health after the two triggers, and a
            // DoubleJeopardy component is added.
            Assert.Equal(0.95f, UnderTankFire(stats), 3);
            Assert.NotNull(player.GetComponent<DoubleJeopardy>());
        }

        // rules: death while half-paused ends the game: game-over screen, normal time, no more pausing, nothing saved
        [Fact]
        public void DeathWhileHalfPausedEndsInGameOver()
        {
            Open();
            Begin();
            Host.ReleaseMouse();
            Run(0.2f);
            Assert.True(Time.timeScale < 1f);
            // 100 damage kills the player while timeScale is still below 1.
            PlayerDamageable.Instance.TakeDamage(100);
            Run(0.5f);
            Assert.False(player);
            Assert.Equal(new[] { "Gameover" }, EndMenu().triggers);
            Assert.Equal(Color.red, InGameUI.Instance.txtGameOver.color);
            Assert.Equal("0", GameObject.Find("NoDamageStatus").GetComponentInChildren<Text>().text);
            // Death restores normal time and removes the PauseMenu. The press and release that
            // follow pause nothing, and the camera stays stopped.
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(GameObject.Find("PauseMenu"));
            Host.PressMouse();
            Host.Step();
            Host.ReleaseMouse();
            Run(3.2f);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(ShmupCamera.Instance.isMoving);
            // Game over saves nothing: no objective key and no currentLevel are written.
            Assert.False(PlayerPrefs.HasKey("2_KillObjective"));
            Assert.False(PlayerPrefs.HasKey("currentLevel"));
        }

        // rules: a stationary boss left behind ends the level; objectives come from the counts: a bombed target, no damage, too few kills
        // (the no-damage status shown again after it was hidden still hears of the level's end); back to the menu
        [Fact]
        public void ObjectivesAreEvaluatedFromWhatTheLevelCounted()
        {
            PlayerPrefs.SetInt("currentLevel", 5);
            PlayerStats stats = Scenes.DebugStats();
            // 1000 hp keeps the player alive through the 20 s run. Without missiles, only the
            // cannon shoots.
            stats.maxHp = 1000;
            stats.missileLauncherStats = null;
            Open(() =>
            {
                Scenes.Level(stats, null);
                GameObject.Find("BossSpawner").transform.position = new Vector3(0f, 40f, 0f);
                // A stationary boss is left behind by the camera, and that ends the level.
                Find<BossSpawner>("BossSpawner").spawneePrefab.GetComponent<EnemyBoss>().type = EnemyBoss.BossType.Stationary;
                // A Depot at x = 8 on the enemy layer, with EnemyNormal and BombTarget. Begin(8f)
                // and the aim at x = 8 keep the player over it.
                var depot = Scenes.Make("Depot", null, typeof(BoxCollider2D), typeof(EnemyNormal), typeof(BombTarget));
                depot.transform.position = new Vector3(8f, 12f, 0f);
                depot.layer = Scenes.EnemyLayer;
            });
            Begin(8f);
            GameObject noDamage = GameObject.Find("NoDamageStatus");
            // Switching the status off and on again before the end checks that it still receives
            // the level's end.
            noDamage.SetActive(false);
            noDamage.SetActive(true);
            Assert.True(RunUntil(() => EndMenu().triggers.Count > 0, 20f, () => Aim(8f, -14f)));
            Assert.Equal(new[] { "LevelCompelete" }, EndMenu().triggers);
            Assert.NotNull(GameObject.Find("LevelEndMarker").transform.parent);
            Assert.Equal(1, ObjectiveManager.Instance.BombedTargetCount());
            Assert.Equal("1 / 1", GameObject.Find("BombStatus").GetComponentInChildren<Text>().text);
            Assert.Equal(1, PlayerPrefs.GetInt("2_BombObjective"));
            // Too few kills fail the kill objective and save 0, while the bomb and no-damage
            // objectives save 1.
            Assert.Equal("ObjectiveFailed", Find<Image>("KillStatus").sprite.name);
            Assert.Equal(0, PlayerPrefs.GetInt("2_KillObjective"));
            Assert.Equal(1, PlayerPrefs.GetInt("2_NoDamageObjective"));
            Assert.Equal(Color.gray, InGameUI.Instance.txtGameOver.color);
            // currentLevel stays at 5, because completing this level does not lower a higher saved
            // level.
            Assert.Equal(5, PlayerPrefs.GetInt("currentLevel"));

            Host.ReleaseMouse();
            Run(1f);
            // Once the end screen is down, MenuButton loads the Menu scene.
            Tap("MenuButton");
            Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }
    }
}
