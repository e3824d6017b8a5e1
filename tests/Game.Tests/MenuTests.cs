/*
 * Drives the Splash, Menu, Gallery and Prologue scene changes through simulated mouse, key and
 * touch input, then checks the active scene, camera position, saved PlayerPrefs values and the
 * clips, triggers and URLs the engine recorded. Each test writes the PlayerPrefs values it needs
 * before opening a scene, because the menu reads them when it opens. OpenMenu opens the menu, and
 * the Scene, CameraAt and Voice properties read state after the steps. Most tests end by asserting
 * that Host.Errors stayed empty.
 */
using EasyMobile;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class MenuTests : EngineTest
    {
        static void OpenMenu()
        {
            // The single step after opening lets the tests find objects the scene sets up; a later
            // call reopens the menu with whatever PlayerPrefs hold at that point.
            Scenes.Register();
            Host.OpenScene("Menu");
            Host.Step();
        }

        static string Scene { get { return SceneManager.GetActiveScene().name; } }
        static Vector3 CameraAt { get { return Camera.main.transform.position; } }
        static System.Collections.Generic.List<string> Voice
        {
            // Index 1 is the AudioManager source where the Click and StartButton clips are
            // expected, so reordering the AudioSource components changes which list these asserts
            // read.
            get { return GameObject.Find("AudioManager").GetComponents<AudioSource>()[1].played; }
        }

        // M1
        [Fact]
        public void SplashStartsNotificationsThenOpensPrologueFirstAndMenuOnceItIsDone()
        {
            Scenes.Register();
            Host.OpenScene("Splash");
            // With prologueCompeleted unset, notifications are already set up at 145 steps while
            // Splash still shows, and 10 more steps reach Prologue.
            Host.Step(145);
            Assert.True(OneSignal.Initialized);
            Assert.NotNull(OneSignal.NotificationOpened);
            Assert.Equal("Splash", Scene);
            Host.Step(10);
            Assert.Equal("Prologue", Scene);

            // Once this key, spelled as the game saves it, is 1, the same splash ends on Menu
            // after 155 steps instead of Prologue.
            PlayerPrefs.SetInt("prologueCompeleted", 1);
            Host.OpenScene("Splash");
            Host.Step(155);
            Assert.Equal("Menu", Scene);
            Assert.Empty(Host.Errors);
        }

        // M2
        [Fact]
        public void MainMenuButtonsMoveTheCameraAndBackReturnsThenQuits()
        {
            PlayerPrefs.SetInt("currentLevel", 4);
            OpenMenu();
            // Pressing on SettingsBt turns on and enlarges its first child; releasing over StartBt
            // hides it, resets its scale and leaves the camera at the origin view, so dragging off
            // a button before release cancels it.
            Host.MoveMouse(Camera.main.WorldToScreenPoint(GameObject.Find("SettingsBt").transform.position));
            Host.PressMouse();
            Host.Step(5);
            var effect = GameObject.Find("SettingsBt").transform.GetChild(0);
            Assert.True(effect.GetComponent<SpriteRenderer>().enabled);
            Assert.True(effect.localScale.x > 1);
            Host.MoveMouse(Camera.main.WorldToScreenPoint(GameObject.Find("StartBt").transform.position));
            Host.ReleaseMouse();
            Host.Step();
            Assert.False(effect.GetComponent<SpriteRenderer>().enabled);
            Assert.Equal(Vector3.one, effect.localScale);
            Assert.Equal(new Vector3(0, 0, -10), CameraAt);

            // StartBt moves the camera to level select at (-10, 11, -10) over 30 steps, hides
            // StartBt and plays Click on the Voice source.
            Tap("StartBt");
            Host.Step(30);
            Assert.Equal(new Vector3(-10, 11, -10), CameraAt);
            Assert.False(GameObject.Find("StartBt"));
            Assert.Contains("Click", Voice);

            // level 3 selected with level 4 unlocked: the hangar button is clear of mark 4
            Tap("PreviousBt");
            Host.Step(30);
            Tap("HangerBt");
            Assert.Equal(new Vector3(20, 0, -10), CameraAt);
            // The first Escape leaves the hangar for level select, now at y 8 rather than the 11
            // seen on entry, and the second returns to the main menu after 60 steps.
            Key(KeyCode.Escape);
            Host.Step(30);
            Assert.Equal(new Vector3(-10, 8, -10), CameraAt);
            Key(KeyCode.Escape);
            Host.Step(60);
            Assert.Equal(new Vector3(0, 0, -10), CameraAt);
            Assert.True(GameObject.Find("StartBt"));

            // Each pair is a button and the camera x it reaches right after the tap; after 50
            // steps BackBt returns to the origin view, also without stepping.
            foreach (var panel in new[] { ("SettingsBt", 40), ("HelpBt", 80), ("Credits", 60), ("ExtraBt", 100) })
            {
                Tap(panel.Item1);
                Assert.Equal(panel.Item2, CameraAt.x);
                Host.Step(50);
                Tap("BackBt");
                Assert.Equal(new Vector3(0, 0, -10), CameraAt);
            }
            Assert.Contains("Roll", Find<Animation>("CreditsRoll").played);
            Assert.False(Application.quitRequested);
            Key(KeyCode.Escape);
            Assert.True(Application.quitRequested);

            // GalleryBt fires the BasicLoading trigger and the scene changes within 80 steps;
            // DoranBt, from a reopened menu, leads to Prologue the same way.
            Tap("GalleryBt");
            Assert.Contains("BasicLoading", Find<Animator>("BasicLoading").triggers);
            Host.Step(80);
            Assert.Equal("Gallery", Scene);
            OpenMenu();
            Tap("DoranBt");
            Host.Step(80);
            Assert.Equal("Prologue", Scene);
            Assert.Empty(Host.Errors);
        }

        // M3
        [Fact]
        public void LevelSelectShowsUnlockedLevelsAndStartsTheChosenOne()
        {
            // Level select opens on the saved level 2, whose name also appears in the description;
            // the next level is shown but still locked, so it has no StartLevelBt.
            PlayerPrefs.SetInt("currentLevel", 2);
            OpenMenu();
            Tap("StartBt");
            Host.Step(30);
            Assert.Equal(Fa.faConvert("سوسنگرد"), Find<TextMesh>("MissionName").text);
            Assert.Contains(Fa.faConvert("سوسنگرد"), Find<TextMesh>("LevelDescription").text);

            Tap("NextBt");
            Host.Step(30);
            Assert.Equal(new Vector3(-10, 8, -10), CameraAt);
            Assert.Equal(Fa.faConvert("مروارید"), Find<TextMesh>("MissionName").text);
            Assert.False(GameObject.Find("StartLevelBt"));
            Tap("PreviousBt");
            Host.Step(30);
            // Starting level 2 saves it as LastLevel, plays StartButton and triggers Loading at
            // once; Loaded is added only after 360 more steps.
            Tap("StartLevelBt");
            Assert.Equal(2, PlayerPrefs.GetInt("LastLevel"));
            Assert.Contains("StartButton", Voice);
            var loading = Find<Animator>("Loading");
            Assert.Equal(new[] { "Loading" }, loading.triggers);
            Host.Step(360);
            Assert.Equal(new[] { "Loading", "Loaded" }, loading.triggers);

            Host.Step(50);
            // Choosing the pilot saves its name and loads build index 3, Level2, matching the next
            // test's keys, where a 3_ prefix marks level 2.
            Tap("Pilot");
            Assert.Equal("سرگرد کیوان آریانفر", PlayerPrefs.GetString("PilotName"));
            Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal("Level2", Scene);
            Assert.Empty(Host.Errors);
        }

        // LevelUnlocker: unlocked up to currentLevel, objectives saved under the level's build index
        [Fact]
        public void LevelMarksFollowSavedProgressAndObjectiveKeys()
        {
            // Objective keys are prefixed with the build index, one above the level number, so
            // 3_BombObjective lands on level 2 and 4_KillObjective on level 3.
            PlayerPrefs.SetInt("currentLevel", 3);
            PlayerPrefs.SetInt("3_BombObjective", 1);
            PlayerPrefs.SetInt("4_KillObjective", 1);
            OpenMenu();
            Tap("StartBt");
            // mark(level, child) reads a sprite under a level button: child 1 shows the bomb
            // result and child 2 the kill result, per the asserts below.
            System.Func<string, int, SpriteRenderer> mark = (level, child) => GameObject.Find(level).transform.GetChild(child).GetComponent<SpriteRenderer>();
            Assert.Equal("LevelUnlocked", GameObject.Find("3").GetComponent<SpriteRenderer>().sprite.name);
            Assert.True(GameObject.Find("3").GetComponent<BoxCollider>().enabled);
            Assert.Equal("3", GameObject.Find("3").GetComponentInChildren<TextMesh>().text);
            Assert.Null(GameObject.Find("4").GetComponent<SpriteRenderer>().sprite);
            Assert.False(GameObject.Find("4").GetComponent<BoxCollider>().enabled);
            Assert.Equal("BombDone", mark("2", 1).sprite.name);
            Assert.Null(mark("2", 2).sprite);
            Assert.Equal("KillDone", mark("3", 2).sprite.name);
            Assert.Null(mark("1", 1).sprite);
            Assert.True(mark("3", 1).enabled);
            Assert.False(mark("4", 1).enabled);

            Tap("NextBt");
            Assert.Equal(Fa.faConvert("خرمشهر"), Find<TextMesh>("MissionLocation").text);
            Assert.False(GameObject.Find("StartLevelBt"));
            // Six NextBt taps from level 3 overshoot the end and show the same name that
            // currentLevel 8 opens on below, so stepping stops at the last level instead of
            // wrapping.
            for (int i = 0; i < 5; i++) Tap("NextBt");
            Assert.Equal(Fa.faConvert("اچ-3"), Find<TextMesh>("MissionName").text);
            for (int i = 0; i < 8; i++) Tap("PreviousBt");
            Assert.Equal(Fa.faConvert("شعیبیه"), Find<TextMesh>("MissionName").text);

            // the final level done, the saved level is past the last mark: level select opens on the last level
            PlayerPrefs.SetInt("currentLevel", 8);
            OpenMenu();
            Tap("StartBt");
            Assert.Equal(Fa.faConvert("اچ-3"), Find<TextMesh>("MissionName").text);
            Assert.True(GameObject.Find("StartLevelBt"));
            Assert.Empty(Host.Errors);
        }

        // M6
        [Fact]
        public void SettingsTogglesSoundMusicAndGodModeAfterTheFinalLevel()
        {
            PlayerPrefs.SetInt("currentLevel", 7);
            OpenMenu();
            AudioSource music = GameObject.Find("AudioManager").GetComponents<AudioSource>()[2];
            Assert.True(music.isPlaying);
            Tap("SettingsBt");
            Tap("MusicOption");
            Assert.False(music.isPlaying);
            Tap("AudioOption");
            Tap("GodBt");
            Assert.Equal("MusicOptionOff", Find<SpriteRenderer>("MusicOption").sprite.name);
            // Each toggle writes 0 or 1 to its own key, the god toggle's key being the button name
            // followed by _toggleState.
            Assert.Equal(0, PlayerPrefs.GetInt("MusicOn"));
            Assert.Equal(0, PlayerPrefs.GetInt("SoundOn"));
            Assert.Equal(1, PlayerPrefs.GetInt("GodBt_toggleState"));
            Tap("MusicOption");
            Assert.Equal("MusicOptionOn", Find<SpriteRenderer>("MusicOption").sprite.name);
            Assert.Equal(1, PlayerPrefs.GetInt("MusicOn"));

            OpenMenu();
            Assert.Equal("GodBtOff", Find<SpriteRenderer>("GodBt").sprite.name);
            PlayerPrefs.SetInt("currentLevel", 6);
            OpenMenu();
            Assert.False(GameObject.Find("GodBt"));
            Assert.Empty(Host.Errors);
        }

        // M9
        [Fact]
        public void RateHandsTheBazaarIntentAndHelpOpensLinks()
        {
            // Rated -1 makes the menu start the rating activity as soon as it opens and then store
            // 1, so the second open starts none while RateBt still starts one on tap.
            PlayerPrefs.SetInt("Rated", -1);
            OpenMenu();
            // Each part of the intent is read from the first argument of the last matching call
            // recorded on the AndroidJavaObject.
            var intent = Assert.Single(AndroidJavaObject.startedActivities);
            Assert.Equal("android.intent.action.EDIT", intent.LastCall("setAction")[0]);
            Assert.Equal("bazaar://details?id=" + Application.bundleIdentifier, ((AndroidJavaObject)intent.LastCall("setData")[0]).constructorArgs[0]);
            Assert.Equal("com.farsitel.bazaar", intent.LastCall("setPackage")[0]);
            Assert.Equal(1, PlayerPrefs.GetInt("Rated"));
            OpenMenu();
            Assert.Single(AndroidJavaObject.startedActivities);
            Tap("RateBt");
            Assert.Equal(2, AndroidJavaObject.startedActivities.Count);

            Tap("HelpBt");
            Tap("EmailBt");
            Tap("ShekarchiBt");
            Assert.Equal(new[] { "mailto:support@studio.example", "http://cafebazaar.ir/app/com.example.companionapp/" }, Application.OpenedURLs);
        }

        // M10
        [Fact]
        public void ThreeStillFingersForASecondOpenThePrologue()
        {
            OpenMenu();
            // The hold must run uninterrupted: 40 still steps, one Moved frame, then 45 still
            // steps leave Menu, and only 10 more reach Prologue, so the count restarts after the
            // Moved frame.
            var still = new Touch { phase = TouchPhase.Stationary };
            Host.SetTouches(still, still, still);
            Host.Step(40);
            Host.SetTouches(still, new Touch { phase = TouchPhase.Moved }, still);
            Host.Step();
            Host.SetTouches(still, still, still);
            Host.Step(45);
            Assert.Equal("Menu", Scene);
            Host.Step(10);
            Assert.Equal("Prologue", Scene);
        }
    }
}
