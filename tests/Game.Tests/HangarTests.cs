/*
 * Opens the menu scene straight into the hangar with a chosen star balance, then checks that
 * upgrade and fighter purchases spend stars, save levels and choices in PlayerPrefs, and recolour
 * cells, icons and cost texts. The helpers resolve "Root/child" paths, so taps land on the
 * hangar's own colliders through EngineTest.Click. The last test carries the bought upgrades into
 * a level started from level select.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class HangarTests : EngineTest
    {
        /// <summary>
        /// Expected tints: after one Cannon purchase Cell0 is Gold and Cell1 is Owned. A bought but
        /// unselected fighter icon is Owned, and the selected one is Gold.
        /// </summary>
        static readonly Color32 Gold = new Color32(252, 208, 96, 255), Owned = new Color32(0, 255, 177, 255);

        static void OpenHangar(int stars)
        {
            PlayerPrefs.SetInt("Stars", stars);
            // With DirectToHanger at 1 the menu opens at the hangar, where the first test finds
            // the camera at (20, 0, -10).
            PlayerPrefs.SetInt("DirectToHanger", 1);
            Scenes.Register();
            Host.OpenScene("Menu");
            Host.Step();
        }

        /// <summary>
        /// Splits at the first slash. For example, "Cannon/LevelUp Button/Glow" finds the active
        /// root "Cannon" by name, then looks up "LevelUp Button/Glow" under it with Transform.Find,
        /// which also reaches inactive children.
        /// </summary>
        static Transform Find(string path) { return GameObject.Find(path.Split('/')[0]).transform.Find(path.Substring(path.IndexOf('/') + 1)); }
        static Color32 Tint(string path) { return Find(path).GetComponent<SpriteRenderer>().color; }
        static string Cost(string path) { return Find(path).GetComponent<TextMesh>().text; }
        /// <summary>
        /// Hides EngineTest.Tap, which takes a top-level name, so that taps in these tests take
        /// paths.
        /// </summary>
        new static void Tap(string path) { Click(Find(path).gameObject); }
        /// <summary>
        /// Returns the newest clip name. If nothing has been played, the index is -1.
        /// </summary>
        static string LastVoice() { var v = GameObject.Find("AudioManager").GetComponents<AudioSource>()[1].played; return v[v.Count - 1]; }

        // M4: clicking an upgrade's LevelUp button spends the cost from the saved stars and saves the level
        [Fact]
        public void UpgradeButtonBuysLevelWithStarsAndRefusesWhenShort()
        {
            OpenHangar(25);
            Assert.Equal(new Vector3(20, 0, -10), Camera.main.transform.position);
            var starsAnim = GameObject.Find("Stars").GetComponent<Animation>();

            Tap("Cannon/LevelUp Button");
            // 25 stars minus the first Cannon cost of 10 leaves 15, and the next cost shown is 20.
            Assert.Equal(15, PlayerPrefs.GetInt("Stars"));
            Assert.Equal(1, PlayerPrefs.GetInt("Cannon", -1));
            Assert.Equal("15", GameObject.Find("Stars").GetComponent<Text>().text);
            Assert.Equal("20", Cost("Cannon/Cost"));
            Assert.Equal(Gold, Tint("Cannon/Cell0"));
            Assert.Equal(Owned, Tint("Cannon/Cell1"));
            Assert.False(Find("Cannon/LevelUp Button/Glow").GetComponent<SpriteRenderer>().enabled);
            Assert.Equal("Upgrade", LastVoice());

            starsAnim.played.Clear();
            // With 15 stars against a cost of 20, nothing is spent or saved. Instead the Stars
            // animation plays ValueChanged and TargetMiss sounds.
            Tap("Cannon/LevelUp Button");
            Assert.Equal(15, PlayerPrefs.GetInt("Stars"));
            Assert.Equal(1, PlayerPrefs.GetInt("Cannon", -1));
            Assert.Contains("ValueChanged", starsAnim.played);
            Assert.Equal("TargetMiss", LastVoice());
        }

        // Upgrade bars start locked (level -1) greyed by affordability and stop at their last cost
        [Fact]
        public void LockedUpgradeGreysWhenShortAndClosesAtItsLastLevel()
        {
            OpenHangar(9);
            Assert.Equal(new Color32(178, 178, 178, 102), Tint("Magnet/Cell0"));
            Assert.Equal("10", Cost("Magnet/Cost"));
            OpenHangar(150);
            Assert.Equal(new Color32(178, 178, 178, 255), Tint("Magnet/Cell0"));
            // Going from -1 to 4 takes five purchases, which spend all 150 stars. The sixth tap
            // meets the disabled collider.
            for (int i = 0; i < 6; i++) Tap("Magnet/LevelUp Button");
            Assert.Equal(4, PlayerPrefs.GetInt("Magnet"));
            Assert.Equal(0, PlayerPrefs.GetInt("Stars"));
            Assert.Equal("-", Cost("Magnet/Cost"));
            Assert.False(Find("Magnet/LevelUp Button").GetComponent<BoxCollider2D>().enabled);
            Assert.Equal(Gold, (Color32)GameObject.Find("Magnet").GetComponent<SpriteRenderer>().color);
            Assert.Equal(Gold, Tint("Magnet/Cell3"));
            Assert.Empty(Host.Errors);
        }

        // M4 with G1: upgrades bought in the hangar make the player of the level started from level select, cannon level 5 with the last bullet
        [Fact]
        public void HangarUpgradesMakeThePlayerOfTheLevelStartedFromLevelSelect()
        {
            OpenHangar(160);
            // Cannon goes from 0 to 5 and Health to 1, spending all 160 stars, so the level's
            // player should be built from index 5 and index 1 of the UpgradeStats tables.
            for (int i = 0; i < 5; i++) Tap("Cannon/LevelUp Button");
            Tap("Health/LevelUp Button");
            Assert.Equal(0, PlayerPrefs.GetInt("Stars"));
            Key(KeyCode.Escape);
            Host.Step(30);
            // Escape goes back to the menu, and StartLevel waits 3.2 s plus one second before
            // tapping the pilot name.
            StartLevel(3.2f);

            Assert.Equal("Level1", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            UpgradeStats table = Scenes.Upgrades();
            var cannon = PlayerSpawner.Instance.Player.GetComponentInChildren<MainCannon>();
            Assert.Equal(table.mainCannonDamages[5], cannon.damage);
            Assert.Equal(table.mainCannonIntervals[5], cannon.shootInterval);
            Assert.Equal(table.healthUpgrades[1], PlayerDamageable.Instance.maxHp);
            Assert.Equal("PlayerBullet5", PoolManager.Instance.GetPool(PoolManager.PooledObject.Bullet_Default).prefab.name);
            Assert.Null(PlayerSpawner.Instance.Player.GetComponent<Magnet>());
            Assert.Empty(Host.Errors);
        }

        // M5: a fighter is bought with stars, then selected; too few stars are refused
        [Fact]
        public void BuyButtonBuysThenSelectsAFighter()
        {
            OpenHangar(60);
            Assert.Equal(Gold, Tint("F4/Icon"));
            Assert.Equal("50", Cost("F5/Icon/Cost"));

            Tap("F5/Icon/Buy Button");
            Assert.Equal(10, PlayerPrefs.GetInt("Stars"));
            Assert.Equal(1, PlayerPrefs.GetInt("F5"));
            Assert.Equal(Owned, Tint("F5/Icon"));
            Assert.Equal("-", Cost("F5/Icon/Cost"));
            // Buying alone does not select: Fighter still reads its default, F4. A second tap on
            // the owned F5 selects it.
            Assert.Equal("F4", PlayerPrefs.GetString("Fighter", "F4"));

            Tap("F5/Icon/Buy Button");
            Assert.Equal("F5", PlayerPrefs.GetString("Fighter"));
            Assert.Equal(Gold, Tint("F5/Icon"));
            Assert.NotEqual(Gold, Tint("F4/Icon"));

            // With only 10 stars left the F14 purchase is refused, so stars, ownership and
            // selection stay unchanged.
            Tap("F14/Icon/Buy Button");
            Assert.Equal(10, PlayerPrefs.GetInt("Stars"));
            Assert.Equal(0, PlayerPrefs.GetInt("F14"));
            Assert.Equal("F5", PlayerPrefs.GetString("Fighter"));
            Assert.Equal("TargetMiss", LastVoice());
        }
    }
}
