using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Pool = PoolManager.PooledObject;

namespace Game.Tests
{
    /// <summary>Opens the example's level scene (build index 2) and plays it as a player would.</summary>
    public abstract class LevelTest : EngineTest
    {
        protected Player player;

        protected void Open(Action build = null)
        {
            UnityEngine.Random.InitState(3);
            Host.AddScene("Splash", () => { });
            Host.AddScene("Menu", () => { });
            Host.AddScene("Level1", build ?? (() => Scenes.Level(1)));
            Host.OpenScene("Level1");
            Host.Step();
            player = PlayerSpawner.Instance.Player;
        }

        /// <summary>The first press, then the descent.</summary>
        protected void Begin(float x = 0f)
        {
            Aim(x, -14f);
            Host.PressMouse();
            Run(1.2f);
        }

        /// <summary>Points at a place given relative to the camera's centre on the play plane.</summary>
        protected static void Aim(float x, float y)
        {
            Vector3 camera = Camera.main.transform.position;
            Host.MoveMouse(Camera.main.WorldToScreenPoint(new Vector3(x, camera.y + y - 0.5f, 0f)));
        }

        protected static void Run(float seconds) { Host.Step((int)Math.Round(seconds / Host.FrameTime)); }

        protected static bool RunUntil(Func<bool> done, float seconds, Action each = null)
        {
            for (int i = 0; i < seconds / Host.FrameTime && !done(); i++)
            {
                each?.Invoke();
                Host.Step();
            }
            return done();
        }

        protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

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
            Assert.Equal(0f, Camera.main.transform.position.y);

            Begin();
            Assert.True(ShmupCamera.Instance.isMoving);
            Assert.True(Camera.main.transform.position.y > 10f);
            Assert.Equal(0f, player.transform.Find("Jet").localPosition.z, 3);
            Assert.True(cannon.enabled);
            Assert.Contains(PoolManager.Instance.transform.Find("Pool_PlayerBullet4").Cast<Transform>(), b => b.gameObject.activeSelf);
            var audio = GameObject.Find("AudioManager").GetComponents<AudioSource>();
            Assert.Contains("Descending", audio[1].played);
            Assert.True(audio[2].isPlaying);
        }

        // G1: without PlayerStats the player is made from the hangar's upgrades saved in PlayerPrefs
        [Fact]
        public void G1_HangarUpgradesMakeThePlayer()
        {
            PlayerPrefs.SetInt("Cannon", 2);
            PlayerPrefs.SetInt("Health", 1);
            PlayerPrefs.SetInt("Magnet", 0);
            var upgrades = Scenes.Upgrades();
            Open(() => Scenes.Level(null, upgrades));
            var cannon = player.GetComponentInChildren<MainCannon>();
            Assert.Equal(upgrades.mainCannonDamages[2], cannon.damage);
            Assert.Equal(upgrades.mainCannonIntervals[2], cannon.shootInterval);
            Assert.Equal(upgrades.healthUpgrades[1], PlayerDamageable.Instance.maxHp);
            Assert.Equal("PlayerBullet2", PoolManager.Instance.GetPool(Pool.Bullet_Default).prefab.name);
            Assert.NotNull(player.GetComponent<Magnet>());
            Begin();
            Assert.Null(player.GetComponentInChildren<MissileLauncher>());
            Assert.True(cannon.enabled);
        }

        // G2: the player follows the pointer inside the view, rolling; release half-pauses, a press resumes; keys
        [Fact]
        public void G2_PlayerFollowsThePointerAndPausesOnRelease()
        {
            Open();
            Begin();
            Transform jet = player.transform.Find("Jet");
            Host.MoveMouse(new Vector3(Screen.width - 1, 300f, 0f));
            Host.Step(3);
            Assert.True(Mathf.DeltaAngle(0f, jet.localEulerAngles.y) < -10f);
            Run(1f);
            float half = 50f * Mathf.Tan(30f * Mathf.Deg2Rad) * Screen.width / Screen.height;
            Assert.Equal(half - player.rightMargin, player.transform.position.x - Camera.main.transform.position.x, 1);

            var pauseMenu = GameObject.Find("PauseMenu");
            Host.ReleaseMouse();
            Run(0.5f);
            Assert.Equal(0.08f, Time.timeScale, 3);
            Assert.Equal(0.02f * 0.08f, Time.fixedDeltaTime, 4);
            Assert.True(GameObject.Find("PauseMenu").activeSelf);
            Assert.NotNull(GameObject.Find("Ability0"));

            Host.MoveMouse(GameObject.Find("RetryButton").transform.position);
            Host.PressMouse();
            Run(0.2f);
            Assert.Equal(0.08f, Time.timeScale, 3);
            Host.ReleaseMouse();
            Host.Step();
            Aim(0f, -10f);
            Host.PressMouse();
            Run(0.5f);
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(GameObject.Find("PauseMenu"));

            Host.PressKey(KeyCode.KeypadPlus);
            Host.Step();
            Assert.Equal(1.5f, Time.timeScale);
            Assert.Equal(0.03f, Time.fixedDeltaTime, 4);
            for (int i = 0; i < 3; i++)
            {
                Host.ReleaseKey(KeyCode.KeypadPlus);
                Host.PressKey(KeyCode.KeypadMinus);
                Host.Step();
                Host.ReleaseKey(KeyCode.KeypadMinus);
            }
            Assert.Equal(0.5f, Time.timeScale);
            Host.PressKey(KeyCode.Escape);
            Host.Step();
            Assert.True(Application.quitRequested);
        }
    }
}
