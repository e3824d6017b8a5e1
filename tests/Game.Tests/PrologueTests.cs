/*
 * Follows a first start from Splash through the prologue to Menu, then replays it from the menu.
 * Hold presses the mouse for 200 steps and returns the AudioManager sources, whose played lists
 * are checked at index 1 and 3. A loop of up to 1500 steps runs while Prologue is active,
 * recording each new subtitle text and whether the cutscene camera, animation and particles were
 * all on during the slowed explosion. The asserts after it check sound order, save keys and
 * restored time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PrologueTests : EngineTest
    {
        static string Scene { get { return SceneManager.GetActiveScene().name; } }

        static AudioSource[] Hold()
        {
            Host.MoveMouse(new Vector3(360f, 300f, 0f));
            Host.PressMouse();
            Host.Step(200);
            return GameObject.Find("AudioManager").GetComponents<AudioSource>();
        }

        // G13 with M1: on a first start the splash opens the prologue; the disabler hit knocks out the weapons and the subtitles
        // follow; the ending cutscene plays by its clip's events, saves the prologue and opens the menu; replayed from the menu, it begins again
        [Fact]
        public void FirstStartPlaysThePrologueToTheMenuAndItReplaysFromThere()
        {
            Scenes.Register();
            Host.OpenScene("Splash");
            Host.Step(155);
            Assert.Equal("Prologue", Scene);
            AudioSource[] audio = Hold();
            Player player = PlayerSpawner.Instance.Player;
            Assert.True(player.transform.Find("Fire").gameObject.activeSelf);
            Assert.False(player.GetComponentInChildren<MainCannon>().enabled);
            Assert.Equal("JetEngine", audio[3].played.Last());

            var end = GameObject.Find("CutSceneLoader").transform.GetChild(0).GetChild(0).GetComponent<PrologueEndCutScene>();
            AudioSource music = end.GetComponent<AudioSource>();
            Text subtitle = GameObject.Find("Subtitle").GetComponent<Text>();
            string[] lines = subtitle.GetComponent<SubtitleCutScene>().subtitles;
            var shown = new List<string>();
            bool exploded = false;
            // The 1500-step cap keeps a stuck prologue from looping forever; leaving the scene
            // ends the loop early.
            for (int i = 0; i < 1500 && Scene == "Prologue"; i++)
            {
                Host.Step();
                // A text is added only when it differs from the last one recorded, giving the
                // empty start and then each subtitle once.
                if (subtitle && shown.LastOrDefault() != subtitle.text) shown.Add(subtitle.text);
                // Every frame at time scale 0.3 overwrites exploded, so the last slowed frame
                // decides the result.
                if (Time.timeScale == 0.3f) exploded = end.cutsceneCamera.activeSelf && end.anim.enabled && end.particle.activeSelf;
            }
            Assert.Contains("Missile2", audio[1].played);
            Assert.Equal(new[] { "", lines[0], lines[1] }, shown);
            Assert.True(exploded);
            Assert.Equal(new[] { "YaHosein", "Ejlas Explosion", "Saeghe" }, audio[1].played.Skip(audio[1].played.Count - 3));
            Assert.Equal("PrologueMusic", music.played.Single());
            Assert.Equal("Menu", Scene);
            Assert.Equal(1, PlayerPrefs.GetInt("prologueCompeleted"));
            Assert.Equal(1, PlayerPrefs.GetInt("LastLevel"));
            Assert.Equal(1f, Time.timeScale);

            Host.ReleaseMouse();
            Host.Step();
            Tap("DoranBt");
            Host.Step(80);
            Assert.Equal("Prologue", Scene);
            audio = Hold();
            Assert.False(PlayerSpawner.Instance.Player.GetComponentInChildren<MainCannon>().enabled);
            Host.ReleaseMouse();
            Host.Step(10);
            // Unlike in a level, releasing here opens no PauseMenu.
            Assert.False(GameObject.Find("PauseMenu"));
            Host.Step(150);
            Assert.Contains("DooranDialogue", audio[1].played);
            Assert.Empty(Host.Errors);
        }
    }
}
