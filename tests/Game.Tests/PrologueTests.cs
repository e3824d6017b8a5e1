using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PrologueTests : EngineTest
    {
        // G13
        [Fact]
        public void DisablerHitStartsTheCutsceneWhoseEndSavesThePrologueAndOpensTheMenu()
        {
            Scenes.Register();
            Host.OpenScene("Prologue");
            Host.Step();
            Host.MoveMouse(new Vector3(360f, 300f, 0f));
            Host.PressMouse();
            Host.Step(200);
            Player player = PlayerSpawner.Instance.Player;
            AudioSource[] audio = GameObject.Find("AudioManager").GetComponents<AudioSource>();
            Assert.True(player.transform.Find("Fire").gameObject.activeSelf);
            Assert.False(player.GetComponentInChildren<MainCannon>().enabled);
            Assert.Equal("JetEngine", audio[3].played.Last());
            Host.ReleaseMouse();
            Host.Step(10);
            Assert.False(GameObject.Find("PauseMenu"));

            Host.Step(130);
            Assert.Contains("Missile2", audio[1].played);
            Assert.True(GameObject.Find("EjectParticle(Clone)"));
            Assert.False(GameObject.Find("Eject"));
            Assert.Contains("DooranDialogue", audio[1].played);
            var subtitle = GameObject.Find("Subtitle");
            Assert.True(subtitle.GetComponent<Animator>().enabled);
            var subtitles = subtitle.GetComponent<SubtitleCutScene>();
            subtitles.ShowNext();
            Assert.Equal(subtitles.subtitles[0], subtitle.GetComponent<Text>().text);
            subtitles.ShowNext();
            Assert.Equal(subtitles.subtitles[1], subtitle.GetComponent<Text>().text);

            Assert.True(GameObject.Find("OnAirCamera"));
            Host.Step(80);
            Assert.False(GameObject.Find("OnAirCamera"));
            Assert.False(audio[2].isPlaying);
            var end = GameObject.Find("PrologueEnd").GetComponent<PrologueEndCutScene>();
            end.Explosion();
            Assert.True(end.cutsceneCamera.activeSelf && end.anim.enabled && end.particle.activeSelf);
            end.ExpAudio();
            end.music();
            end.slowMotion();
            Assert.Equal(0.3f, Time.timeScale);
            end.resetTimeScale();
            end.ThunderSound();
            Assert.Equal(new[] { "YaHosein", "Ejlas Explosion", "Saeghe" }, audio[1].played.Skip(audio[1].played.Count - 3));
            Assert.Equal("PrologueMusic", end.GetComponent<AudioSource>().played.Single());
            end.LoadScene();
            Host.Step();
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.Equal(1, PlayerPrefs.GetInt("prologueCompeleted"));
            Assert.Equal(1, PlayerPrefs.GetInt("LastLevel"));
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(Host.Errors);
        }
    }
}
