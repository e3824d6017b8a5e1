/*
 * Plays Level2 and an escort-plus-boss scene built in place, and checks how escort damage and
 * ground bombing decide the end-menu trigger and the saved objectives. Fly holds the mouse down at
 * a fraction of the screen width, Shoot spawns a pooled missile at the escort with fixed damage,
 * and Saved reads a result under the active scene's build index. Results live in PlayerPrefs as
 * buildIndex_Name, the keys the menu's level marks read. The end-menu checks also expect time back
 * at normal speed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ObjectivesTests : EngineTest
    {
        /// <summary>Level2, the escort level: the tank aims at the escort; ground targets at x 0 and x 6.</summary>
        static void Open()
        {
            Scenes.Register();
            Host.OpenScene("Level2");
            Host.Step();
        }

        /// <summary>
        /// The press is not released here; it stays held across later steps until a test calls
        /// ReleaseMouse.
        /// </summary>
        static void Fly(float x, int frames)
        {
            Host.MoveMouse(new Vector3(Screen.width * x, 300f, 0f));
            Host.PressMouse();
            Host.Step(frames);
        }

        static int Saved(string objective) { return PlayerPrefs.GetInt(SceneManager.GetActiveScene().buildIndex + "_" + objective); }

        /// <summary>
        /// Reset runs before Damage and targetType are set, so the hit uses the values set here; at
        /// damage 15 one Escort hit leaves 0.25 of full health and a second kills it.
        /// </summary>
        static void Shoot(GameObject escort, Enums.EnemyTargetType targetType)
        {
            var missile = PoolManager.Instance.GetPool(PoolManager.PooledObject.Bullet_Missile)
                .GetInstance(escort.transform.position, Quaternion.identity).GetComponent<Missile>();
            missile.Reset();
            missile.Damage = 15;
            missile.targetType = targetType;
            Host.Step();
        }

        // G9
        [Fact]
        public void EscortShotDownFailsTheLevelStopsAndThePlayerLeavesSideways()
        {
            PlayerPrefs.SetInt("LastLevel", 2);
            Open();
            // After 600 frames held near the left edge the escort is expected downed, stopped and
            // swapped to the wreck mesh.
            Fly(0.1f, 600);

            GameObject escort = GameObject.FindWithTag("Escort");
            Assert.True(escort.transform.position.y > 50f);
            Assert.Equal(0f, escort.GetComponent<PatternFollower>().speed);
            Assert.Equal("EscortWreck", escort.GetComponent<MeshFilter>().mesh.name);
            Assert.Contains("EscortHit", Find<Animation>("EscortBar").played);
            Assert.Equal(1f, GameObject.Find("EscortBar").transform.GetChild(0).GetComponent<Image>().fillAmount);
            Assert.Contains("Gameover", Find<Animator>("LevelEndMenu").triggers);
            // The player flies off past x -30 and the camera stops once the level fails.
            Assert.True(PlayerSpawner.Instance.Player.transform.position.x < -30f);
            Assert.False(ShmupCamera.Instance.isMoving);
            // A downed escort saves 0 under Level2's escort key.
            Assert.Equal(0, Saved("EscortObjective"));

            // G8 with M4: from the end menu to the hangar, in normal time whatever the keys made it, and from there back to the level
            Host.ReleaseMouse();
            Key(KeyCode.KeypadMinus);
            Tap("HangarButton");
            Host.Step();
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(0.02f, Time.fixedDeltaTime, 4);
            // (20, 0, -10) is the same hangar view the menu's HangerBt reaches.
            Assert.Equal(new Vector3(20, 0, -10), Camera.main.transform.position);
            Host.Step(50);
            Tap("BackToLevelBt");
            Assert.Equal("Level2", SceneManager.GetActiveScene().name);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void EscortTakesOnlyMissilesAimedAtItAndDyingWhilePausedStillFails()
        {
            Open();
            Fly(0.5f, 10);
            GameObject escort = GameObject.FindWithTag("Escort");
            var damageable = escort.GetComponent<EscortDamageable>();

            // Only an Escort-targeted missile counts against the escort; a Player-targeted one
            // leaves it at full health.
            Shoot(escort, Enums.EnemyTargetType.Player);
            Assert.Equal(1f, damageable.GetHpRatio());
            Shoot(escort, Enums.EnemyTargetType.Escort);
            Assert.Equal(0.25f, damageable.GetHpRatio());

            // Releasing the mouse opens PauseMenu within 5 steps, yet a hit during the pause still
            // kills the escort and triggers Gameover.
            Host.ReleaseMouse();
            Host.Step(5);
            Assert.True(GameObject.Find("PauseMenu"));
            Shoot(escort, Enums.EnemyTargetType.Escort);
            Assert.True(damageable.IsDead);
            Assert.Contains("Gameover", Find<Animator>("LevelEndMenu").triggers);

            // G8 with M3: from the end menu to level select, in normal time
            Host.Step(50);
            Key(KeyCode.KeypadPlus);
            Tap("LevelSelectButton");
            Host.Step();
            Assert.True(GameObject.Find("Levels"));
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(Host.Errors);
        }

        // rules: with no escort bar listening the escort still spawns and takes hits; its death in a boss fight fails the level
        [Fact]
        public void EscortDyingInTheBossFightFailsTheLevelWithNoBarListening()
        {
            Scenes.Register();
            Host.AddScene("EscortBoss", () =>
            {
                // The escort level with EscortBar deactivated before play and a boss spawner added
                // at y 32; 30 frames later the boss exists.
                Scenes.EscortLevel();
                GameObject.Find("EscortBar").SetActive(false);
                Scenes.BossSpawner(new Vector3(0f, 32f, 0f));
            });
            Host.OpenScene("EscortBoss");
            Host.Step();
            Fly(0.5f, 30);
            Assert.NotNull(GameObject.Find("Boss(Clone)"));
            GameObject escort = GameObject.FindWithTag("Escort");
            Shoot(escort, Enums.EnemyTargetType.Escort);
            // Two Escort hits of 15, five steps apart, kill the escort, and across the next 150
            // steps Gameover is the only end trigger.
            Host.Step(5);
            Shoot(escort, Enums.EnemyTargetType.Escort);
            Assert.True(escort.GetComponent<EscortDamageable>().IsDead);
            Host.Step(150);
            Assert.Equal(new[] { "Gameover" }, Find<Animator>("LevelEndMenu").triggers);
            Assert.Empty(Host.Errors);
        }

        // G10
        [Fact]
        public void BombingEveryGroundTargetCompletesTheBombObjective()
        {
            Open();
            Fly(0.5f, 1);
            for (int i = 0; i < 480; i++)
            {
                GameObject target = GameObject.Find("GroundTarget");
                // For 480 frames the mouse tracks the first GroundTarget found, 14.5 units below
                // the camera, falling back to x 0 once none is left.
                Host.MoveMouse(Camera.main.WorldToScreenPoint(new Vector3(target ? target.transform.position.x : 0f, Camera.main.transform.position.y - 14.5f, 0f)));
                Host.Step();
            }

            Assert.Contains("LevelCompelete", Find<Animator>("LevelEndMenu").triggers);
            // Both targets bombed completes objective 2 and, with the escort alive, the escort
            // objective as well; each saves 1.
            Assert.Equal(2, ObjectiveManager.Instance.TotalBombTargetCount());
            Assert.Equal(2, ObjectiveManager.Instance.BombedTargetCount());
            Assert.True(ObjectiveManager.Instance.objectives[2].Evaluate());
            Assert.Equal("ObjectiveDone", Find<Image>("BombStatus").sprite.name);
            Assert.Equal("2 / 2", GameObject.Find("BombStatus").GetComponentInChildren<Text>().text);
            Assert.Equal(1, Saved("BombObjective"));
            Assert.Equal("ObjectiveDone", Find<Image>("EscortStatus").sprite.name);
            Assert.Equal(1, Saved("EscortObjective"));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void MissedGroundTargetLeavesTheBombObjectiveOpenUnlessSavedBefore()
        {
            Open();
            // Holding mid-screen for 480 frames bombs only one of the two targets, so the
            // objective shows 1 / 2 and saves 0.
            Fly(0.5f, 480);

            Assert.Equal(1, ObjectiveManager.Instance.BombedTargetCount());
            Assert.Equal(2, ObjectiveManager.Instance.TotalBombTargetCount());
            Assert.Equal("ObjectiveFailed", Find<Image>("BombStatus").sprite.name);
            Assert.Equal("1 / 2", GameObject.Find("BombStatus").GetComponentInChildren<Text>().text);
            Assert.Equal(0, Saved("BombObjective"));
            Objective bomb = ObjectiveManager.Instance.objectives[2];
            Assert.False(bomb.Evaluate());
            // Evaluate also accepts a 1 already saved under the key, so an objective done in an
            // earlier run stays done.
            PlayerPrefs.SetInt(SceneManager.GetActiveScene().buildIndex + "_BombObjective", 1);
            Assert.True(bomb.Evaluate());
        }
    }
}
