/*
 * Drives the gallery scene with taps and slider changes, then checks the shown model texts, the
 * saved LastSeenModel index, the position of the model row, the sound log and the model rotations,
 * and finally the return to the menu. Each assertion reads state left by the frames stepped before
 * it, so the order of the taps and Host.Step calls matters.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class GalleryTests : EngineTest
    {
        // M7
        [Fact]
        public void GalleryBrowsesWithinBoundsRotatesAndShowsPersianTexts()
        {
            Scenes.Register();
            Host.OpenScene("Gallery");
            Host.Step(20);
            var gallery = Find<Gallery>("Buttons");
            Text name = gallery.txtModelName, description = gallery.txtModelDescription;
            // The second AudioSource on AudioManager keeps a played list of clip names. The first
            // Previous tap comes at index 0, and the test expects the list to stay empty.
            var shots = GameObject.Find("AudioManager").GetComponents<AudioSource>()[1].played;
            Assert.Equal(Fa.faConvert(gallery.modelNames[0]), name.text);
            Tap("Previous");
            Assert.Empty(shots);

            Click(gallery.transform.GetChild(2).gameObject);
            Assert.Same(gallery.transform.GetChild(2).gameObject, EventSystem.current.currentSelectedGameObject);
            // Right after the click the name text is empty. The model row needs the 20 stepped
            // frames to reach x = -24 for index 2, and only then is the new name filled in.
            Assert.Equal("", name.text);
            Host.Step(20);
            Assert.Equal(2, PlayerPrefs.GetInt("LastSeenModel"));
            Assert.Equal(-24, gallery.Models.position.x);
            Assert.Equal(Fa.faConvert(gallery.modelNames[2]), name.text);
            Assert.Equal(Fa.faConvert(gallery.modelDescriptions[2]), description.text);
            Tap("Next");
            Tap("Previous");
            Host.Step(20);
            Assert.Equal(new[] { "CameraShot", "CameraShot" }, shots);
            Assert.Equal(1, PlayerPrefs.GetInt("LastSeenModel"));
            Assert.Equal(Fa.faConvert(gallery.modelNames[1]), name.text);

            Transform model = gallery.Models.GetChild(1);
            gallery.hSlider.value = 0.25f;
            gallery.vSlider.value = 0.5f;
            Assert.Equal(90, model.localEulerAngles.y, 3);
            Assert.Equal(Quaternion.Euler(180, 40, 0), model.GetChild(0).localRotation);

            Tap("Back");
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.Empty(Host.Errors);
        }
    }
}
