using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The splash scene: the starter that opens the prologue or the menu.</summary>
    public static void Splash()
    {
        MenuCamera();
        Make("Starter", null, typeof(Starter));
    }

    /// <summary>The main menu. The world panels lie along x as Menu moves the camera to them: the main
    /// buttons at 0, the level marks at -10, the hangar at 20, settings at 40, credits at 60, help at 80
    /// and the extra panel (registration, a world-space canvas) at 100; the level-select buttons and texts
    /// ride on the camera. The screen canvas's Back comes in with the panels (LevelSelectIn), the hangar's
    /// back-to-the-level button with the hangar (HangerIn), the pilot names with the loaded level.</summary>
    public static void Menu()
    {
        Camera camera = MenuCamera();
        Transform cam = camera.transform;
        Clips(camera.gameObject, "CameraZoom", "CameraSD", "CameraHanger");
        Clips(Make("Loading3D", cam), "Loading");
        MenuAudio("Click", "StartButton", "TargetMiss", "Upgrade").musicOnAwake = true;
        Make("Cheat", null, typeof(Cheat));
        Make("EventSystem", null, typeof(EventSystem));

        var levels = Make("Levels", null);
        levels.SetActive(false);
        Sprite unlocked = Sprite("LevelUnlocked"), bombDone = Sprite("BombDone"), killDone = Sprite("KillDone");
        for (int i = 1; i <= 7; i++)
        {
            var level = Make(i.ToString(), levels.transform, typeof(SpriteRenderer), typeof(BoxCollider), typeof(LevelUnlocker));
            level.transform.position = new Vector3(-10, 3 * i, 0);
            level.GetComponent<BoxCollider>().enabled = false;
            var unlocker = level.GetComponent<LevelUnlocker>();
            unlocker.unlockedBG = unlocked;
            unlocker.bombObjectiveDone = bombDone;
            unlocker.enemyKillObjectiveDone = killDone;
            Make("Name", level.transform, typeof(TextMesh));
            foreach (string mark in new[] { "BombObjective", "KillObjective" })
            {
                var renderer = Make(mark, level.transform, typeof(SpriteRenderer));
                renderer.GetComponent<SpriteRenderer>().enabled = false;
                renderer.SetActive(false);
            }
        }

        var menu = Make("Menu", null).AddComponent<Menu>();
        menu.levels = levels;
        menu.startButton = MenuButton<MenuButtons>("StartBt", null, 0, 2.5f);
        menu.settingsBt = MenuButton<MenuButtons>("SettingsBt", null, 0, 1);
        MenuButton<MenuButtons>("HelpBt", null, -1.5f, -0.5f);
        MenuButton<MenuButtons>("Credits", null, 1.5f, -0.5f);
        MenuButton<MenuButtons>("ExtraBt", null, -1.5f, -2);
        MenuButton<MenuButtons>("GalleryBt", null, 0, -2);
        MenuButton<MenuButtons>("DoranBt", null, 1.5f, -2);
        MenuButton<MenuButtons>("RateBt", null, 1.5f, 4);
        MenuButton<MenuButtons>("NextBt", cam, 2, -4);
        MenuButton<MenuButtons>("PreviousBt", cam, -2, -4);
        menu.startLevelButton = MenuButton<MenuButtons>("StartLevelBt", cam, 0, -4);
        menu.HangerButton = MenuButton<MenuButtons>("HangerBt", cam, 2, 4); // beside the level marks, which lie 3 apart
        menu.pulseerBehindButtons = Make("Pulser", cam, typeof(SpriteRenderer));
        foreach (GameObject hidden in new[] { menu.startLevelButton, menu.HangerButton, menu.pulseerBehindButtons }) hidden.SetActive(false);
        menu.txtMissionName = Make("MissionName", cam, typeof(TextMesh)).GetComponent<TextMesh>();
        menu.txtMissionLocation = Make("MissionLocation", cam, typeof(TextMesh)).GetComponent<TextMesh>();
        menu.txtLevelDescription = Make("LevelDescription", cam, typeof(TextMesh)).GetComponent<TextMesh>();
        menu.levelCount = 7;
        // the mission texts are kept as the editor stored them: already in presentation forms for TextMesh
        menu.missionNames = Array.ConvertAll(new[] { "شعیبیه", "سوسنگرد", "مروارید", "بیت‌المقدس", "نفتکش‌ها", "والفجر 8", "اچ-3" }, Fa.faConvert);
        menu.missionLocations = Array.ConvertAll(new[] { "بصره", "خوزستان", "خلیج فارس", "خرمشهر", "خلیج فارس", "فاو", "الولید" }, Fa.faConvert);

        var canvas = Make("Canvas", null, typeof(RectTransform), typeof(Canvas));
        menu.canvasAnim = Clips(canvas, "LevelSelectIn", "HangerIn");
        OnClick(Ui("BackBt", canvas.transform, 80f, -100f, 120f, 80f, typeof(Image), typeof(Button)), menu.Back);
        OnClick(Ui("BackToLevelBt", canvas.transform, 360f, -100f, 300f, 80f, typeof(Image), typeof(Button)), menu.BackToLevel);
        menu.canvasAnim["LevelSelectIn"].clip.SetCurve("BackBt", typeof(Transform), "localPosition.y", AnimationCurve.Linear(0f, -100f, 1f, 1200f));
        menu.canvasAnim["HangerIn"].clip.SetCurve("BackToLevelBt", typeof(Transform), "localPosition.y", AnimationCurve.Linear(0f, -100f, 1f, 100f));
        menu.basicLoading = Make("BasicLoading", canvas.transform, typeof(RectTransform), typeof(Animator)).GetComponent<Animator>();
        menu.loading = Ui("Loading", canvas.transform, 360f, 1920f, 10f, 10f, typeof(Animator)).GetComponent<Animator>();
        ComesDownOn(menu.loading, "Loaded");
        string[] pilots = { "سرگرد بهرام نیک‌نام", "سرگرد کیوان آریانفر", "سروان داریوش مهرانی", "سرگرد سیاوش بهاری",
            "سروان آرش فرهمند", "سرگرد کامران شایسته", "سرهنگ 2 پرویز نوروزی" };
        for (int i = 0; i < 7; i++)
        {
            var list = Make("Pilots" + (i + 1), menu.loading.transform, typeof(RectTransform));
            list.SetActive(false);
            var pilot = Ui("Pilot", list.transform, 0f, 0f, 400f, 80f, typeof(Text), typeof(Button), typeof(SetPilotName));
            pilot.GetComponent<Text>().text = pilots[i];
            OnClick(pilot, pilot.GetComponent<SetPilotName>().SavePilotName, menu.GoToLevel);
        }
        Ui("LoadingBar", menu.loading.transform, 0f, -400f, 500f, 40f, typeof(Image));

        // hangar: Cannon and Health are owned from level 0 (as Player reads them), Magnet and Missile start
        // locked at -1; a bar has one cell per level it can still buy
        var stars = Make("Stars", canvas.transform, typeof(RectTransform), typeof(Text), typeof(StarManager));
        Clips(stars, "ValueChanged");
        string[] upgrades = { "Cannon", "Health", "Magnet", "Missile" };
        for (int i = 0; i < upgrades.Length; i++)
        {
            bool owned = i < 2;
            var bar = MenuPart(upgrades[i], null, 18.5f, 1.5f - 1.2f * i, typeof(SpriteRenderer));
            var upgrade = bar.AddComponent<Upgrade>();
            upgrade.upgradeName = upgrades[i];
            upgrade.defaultLevel = owned ? 0 : -1;
            if (owned) upgrade.Costs = new[] { 0, 10, 20, 30, 40, 50 };
            for (int c = 0; c < upgrade.Costs.Length - 1; c++) Make("Cell" + c, bar.transform, typeof(SpriteRenderer));
            Make("Label", bar.transform, typeof(TextMesh));
            Make("Cost", bar.transform, typeof(TextMesh));
            Clips(HangarButton<UpgradeButton>("LevelUp Button", bar.transform, 1.5f, 0), "Pulse");
        }
        string[] fighters = { "F4", "F5", "F14" };
        for (int i = 0; i < fighters.Length; i++)
        {
            var icon = MenuPart("Icon", MenuPart(fighters[i], null, 18 + 2 * i, 3.5f).transform, 0, 0, typeof(SpriteRenderer));
            Clips(HangarButton<BuyButton>("Buy Button", icon.transform, 0, -0.8f), "Pulse").GetComponent<BuyButton>().cost = 50 * i;
            Make("Cost", icon.transform, typeof(TextMesh));
        }

        // settings, credits, help
        foreach (string option in new[] { "MusicOption", "AudioOption", "GodBt" })
        {
            var toggle = MenuButton<MenuButtons>(option, null, 40, option == "GodBt" ? -2 : option == "MusicOption" ? 1 : -0.5f);
            toggle.GetComponent<SpriteRenderer>().sprite = Sprite(option + "On");
            toggle.AddComponent<Toggle>().secondSprite = Sprite(option + "Off");
            if (option == "GodBt") toggle.AddComponent<GodMode>();
        }
        // Menu puts the camera at z 0 for credits and help: they stand 10 in front of it
        menu.creditsAnim = Clips(MenuPart("CreditsRoll", null, 60, 0), "Roll");
        foreach (GameObject part in new[] { menu.creditsAnim.gameObject, MenuButton<HelpButtons>("EmailBt", null, 80, 0.5f), MenuButton<HelpButtons>("ShekarchiBt", null, 80, -1) })
        {
            part.transform.position += Vector3.forward * 10;
        }

        // extra: the registration form, in the world at 100 (a hundredth of a unit to the canvas pixel); a press on
        // Register or Login checks the fields, and the click goes through when the check left the button interactable
        var extra = MenuPart("ExtraCanvas", null, 100, 0, typeof(RectTransform), typeof(Canvas));
        extra.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
        extra.transform.localScale = Vector3.one * 0.01f;
        var form = Make("Register", extra.transform, typeof(RectTransform)).AddComponent<Registering>();
        form.txtUsername = MenuText("Username", form.transform, 150f);
        form.txtEmail = MenuText("Email", form.transform, 50f);
        form.txtPassword = MenuText("Password", form.transform, -50f);
        form.txtError = MenuText("Error", form.transform, -150f);
        form.btnRegister = FormButton("RegisterButton", form.transform, -100f, form.EvaluateRegister, form.Register);
        form.btnLogin = FormButton("LoginButton", form.transform, 100f, form.Evaluate, form.Login);
    }

    static Button FormButton(string name, Transform form, float x, UnityAction check, UnityAction click)
    {
        var button = OnClick(Ui(name, form, x, -250f, 180f, 60f, typeof(Image), typeof(Button), typeof(EventTrigger)), click);
        var press = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
        press.callback.AddListener(data => check());
        button.GetComponent<EventTrigger>().triggers.Add(press);
        return button.GetComponent<Button>();
    }

    /// <summary>The gallery: a strip of numbered buttons (the Gallery's children) and the models they show.</summary>
    public static void Gallery()
    {
        MenuCamera();
        MenuAudio("CameraShot", "Click");
        Make("EventSystem", null, typeof(EventSystem));
        var canvas = Make("Canvas", null, typeof(RectTransform), typeof(Canvas));
        var gallery = Make("Buttons", canvas.transform, typeof(RectTransform)).AddComponent<Gallery>();
        gallery.Models = Make("Models", null).transform;
        gallery.modelNames = new[] { "اف-4 فانتوم", "اف-5 تایگر", "اف-14 تامکت" };
        gallery.modelDescriptions = new[] { "شکاری بمب افکن دو موتوره", "جنگنده سبک و چابک", "رهگیر بال متغیر" };
        for (int i = 0; i < gallery.modelNames.Length; i++)
        {
            // a strip of buttons a button's width and space apart, slid by the gallery to the selected one
            OnClick(Ui("Button", gallery.transform, 155f * i, 150f, 125f, 125f, typeof(Image), typeof(Button)), gallery.Set);
            var model = MenuPart("Model" + i, gallery.Models, 12 * i, 0);
            Make("Body", model.transform, typeof(MeshRenderer));
        }
        gallery.Flasher = Make("Flasher", canvas.transform, typeof(RectTransform), typeof(Animator)).GetComponent<Animator>();
        gallery.txtModelName = MenuText("ModelName", canvas.transform);
        gallery.txtModelDescription = MenuText("ModelDescription", canvas.transform);
        gallery.hSlider = Make("HSlider", canvas.transform, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        gallery.hSlider.onValueChanged.AddListener(value => gallery.rotateHorizontal());
        gallery.vSlider = Make("VSlider", canvas.transform, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        gallery.vSlider.onValueChanged.AddListener(value => gallery.rotateVertical());
        OnClick(Ui("Next", canvas.transform, 660f, 640f, 100f, 100f, typeof(Image), typeof(Button)), gallery.NextPicture);
        OnClick(Ui("Previous", canvas.transform, 60f, 640f, 100f, 100f, typeof(Image), typeof(Button)), gallery.PreviousPicture);
        OnClick(Ui("Back", canvas.transform, 60f, 1220f, 100f, 80f, typeof(Image), typeof(Button)), gallery.BackButton);
    }

    static Camera MenuCamera()
    {
        var camera = Make("Main Camera", null, typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.GetComponent<Camera>().orthographic = true;
        return camera.GetComponent<Camera>();
    }

    static AudioManager MenuAudio(params string[] clips)
    {
        var audio = Make("AudioManager", null).AddComponent<AudioManager>();
        audio.clips = Array.ConvertAll(clips, name => Sound(name));
        audio.levelMusic = Sound("MenuMusic");
        return audio;
    }

    /// <summary>An object at (x, y) in its parent; under the camera it sits 10 in front of it.</summary>
    static GameObject MenuPart(string name, Transform parent, float x, float y, params Type[] types)
    {
        var go = Make(name, parent, types);
        go.transform.localPosition = new Vector3(x, y, parent != null && parent.GetComponent<Camera>() ? 10 : 0);
        return go;
    }

    /// <summary>A button the menu's ray picks: a box collider, and its click effect as child 0.</summary>
    static GameObject MenuButton<T>(string name, Transform parent, float x, float y) where T : MonoBehaviour
    {
        var button = MenuPart(name, parent, x, y, typeof(SpriteRenderer), typeof(BoxCollider), typeof(T));
        Make("ClickEffect", button.transform, typeof(SpriteRenderer), typeof(OnClickEffect)).GetComponent<SpriteRenderer>().enabled = false;
        return button;
    }

    /// <summary>A hangar button: a 2D box with a glow as child 0.</summary>
    static GameObject HangarButton<T>(string name, Transform parent, float x, float y) where T : MonoBehaviour
    {
        var button = MenuPart(name, parent, x, y, typeof(SpriteRenderer), typeof(Animation), typeof(BoxCollider2D), typeof(T));
        Make("Glow", button.transform, typeof(SpriteRenderer));
        return button;
    }

    static Text MenuText(string name, Transform parent, float y = 0f)
    {
        return Ui(name, parent, 0f, y, 300f, 60f, typeof(Text)).GetComponent<Text>();
    }
}
