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
            var gallery = GameObject.Find("Buttons").GetComponent<Gallery>();
            Text name = gallery.txtModelName, description = gallery.txtModelDescription;
            var shots = GameObject.Find("AudioManager").GetComponents<AudioSource>()[1].played;
            Assert.Equal(Fa.faConvert(gallery.modelNames[0]), name.text);
            gallery.PreviousPicture();
            Assert.Empty(shots);

            EventSystem.current.SetSelectedGameObject(gallery.transform.GetChild(2).gameObject);
            gallery.Set();
            Assert.Equal("", name.text);
            Host.Step(20);
            Assert.Equal(2, PlayerPrefs.GetInt("LastSeenModel"));
            Assert.Equal(-24, gallery.Models.position.x);
            Assert.Equal(Fa.faConvert(gallery.modelNames[2]), name.text);
            Assert.Equal(Fa.faConvert(gallery.modelDescriptions[2]), description.text);
            gallery.NextPicture();
            gallery.PreviousPicture();
            Host.Step(20);
            Assert.Equal(new[] { "CameraShot", "CameraShot" }, shots);
            Assert.Equal(1, PlayerPrefs.GetInt("LastSeenModel"));
            Assert.Equal(Fa.faConvert(gallery.modelNames[1]), name.text);

            Transform model = gallery.Models.GetChild(1);
            gallery.hSlider.value = 0.25f;
            gallery.rotateHorizontal();
            gallery.vSlider.value = 0.5f;
            gallery.rotateVertical();
            Assert.Equal(90, model.localEulerAngles.y, 3);
            Assert.Equal(Quaternion.Euler(180, 40, 0), model.GetChild(0).localRotation);

            gallery.BackButton();
            Host.Step();
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.Empty(Host.Errors);
        }
    }
}
