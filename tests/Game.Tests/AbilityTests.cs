/*
 * Drives Level1 through the test host to check the player's abilities. Holding a mouse press
 * starts play, and releasing it pauses the game and shows the ability buttons at the player's
 * screen position. Charges are then spent through those buttons or the number keys. Each test
 * starts from Begin, which returns the spawned player.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class AbilityTests : EngineTest
    {
        /// <summary>
        /// Scenes are registered before Level1 opens. The press at (360, 300) is held for 100
        /// steps, so the player has spawned by the time PlayerSpawner.Instance.Player is read.
        /// </summary>
        static Player Begin()
        {
            Scenes.Register();
            Host.OpenScene("Level1");
            Host.Step();
            Host.MoveMouse(new Vector3(360f, 300f, 0f));
            Host.PressMouse();
            Host.Step(100);
            return PlayerSpawner.Instance.Player;
        }

        // G11
        [Fact]
        public void AbilityButtonWhilePausedUsesItResumesAndShowsTheCount()
        {
            Player player = Begin();
            // Releasing the held press pauses play. Thirty steps later the ability panel must sit
            // on the player's screen point.
            Host.ReleaseMouse();
            Host.Step(30);
            GameObject abilities = GameObject.Find("Abilities");
            Assert.Equal(Camera.main.WorldToScreenPoint(player.transform.position), abilities.transform.position);
            Transform button = abilities.transform.GetChild(0);

            Click(button.gameObject);
            Assert.Equal("2", button.GetChild(0).GetComponent<Text>().text);
            Assert.True(GameObject.Find("ShieldEffect(Clone)"));
            Host.Step(30);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(GameObject.Find("Abilities"));

            // After resuming, the panel is gone, so the second ability is used through its number
            // key.
            Key(KeyCode.Alpha2);
            Assert.Equal(2, player.GetAbilityCount(1));
            Assert.True(GameObject.Find("BombEffect(Clone)"));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void AbilityIsRefusedWhileCoolingDownAfterThreeUsesAndWhenLocked()
        {
            Player player = Begin();
            Key(KeyCode.Alpha1);
            Key(KeyCode.Alpha1);
            Assert.Equal(2, player.GetAbilityCount(0));
            for (int i = 0; i < 3; i++)
            {
                Host.Step(250);
                Key(KeyCode.Alpha1);
            }
            Assert.Equal(0, player.GetAbilityCount(0));

            player.GetAbility(1).IsUnlocked = false;
            Key(KeyCode.Alpha2);
            Assert.Equal(3, player.GetAbilityCount(1));
            Assert.False(GameObject.Find("BombEffect(Clone)"));
        }
    }
}
