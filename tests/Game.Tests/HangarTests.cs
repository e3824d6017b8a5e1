using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class HangarTests : EngineTest
    {
        static GameObject Child(GameObject parent, string name, params System.Type[] types)
        {
            var go = new GameObject(name, types);
            go.transform.parent = parent.transform;
            return go;
        }

        // M4: clicking an upgrade's LevelUp button spends the cost from the saved stars and saves the level
        [Fact]
        public void UpgradeButtonBuysLevelWithStarsAndRefusesWhenShort()
        {
            PlayerPrefs.SetInt("Stars", 25);
            GameObject button = null;
            Animation starsAnim = null;
            Host.Build(() =>
            {
                var camera = new GameObject("Main Camera", typeof(Camera));
                camera.tag = "MainCamera";
                camera.transform.position = new Vector3(0, 0, -10);
                var stars = new GameObject("Stars", typeof(UnityEngine.UI.Text), typeof(Animation), typeof(StarManager));
                starsAnim = stars.GetComponent<Animation>();
                starsAnim.AddClip(new AnimationClip(), "ValueChanged");
                var bar = new GameObject("Cannon", typeof(SpriteRenderer));
                bar.AddComponent<Upgrade>().upgradeName = "Cannon";
                for (int i = 0; i < 6; i++) Child(bar, "Cell" + i, typeof(SpriteRenderer));
                Child(bar, "Cost", typeof(TextMesh));
                button = Child(bar, "LevelUp Button", typeof(SpriteRenderer), typeof(Animation), typeof(BoxCollider2D), typeof(UpgradeButton));
                button.GetComponent<Animation>().AddClip(new AnimationClip(), "Pulse");
                Child(button, "Glow", typeof(SpriteRenderer));
            });
            Host.Step();

            Click(button);
            Assert.Equal(15, PlayerPrefs.GetInt("Stars"));
            Assert.Equal(0, PlayerPrefs.GetInt("Cannon", -1));

            starsAnim.played.Clear();
            Click(button);
            Assert.Equal(15, PlayerPrefs.GetInt("Stars"));
            Assert.Equal(0, PlayerPrefs.GetInt("Cannon", -1));
            Assert.Contains("ValueChanged", starsAnim.played);
        }
    }
}
