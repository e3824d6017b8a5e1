/*
 * Runs the main-menu scene as a small state machine. Buttons and the Escape key move the camera
 * and play canvas animations between the main menu, level select, hangar and the settings-style
 * screens. While the state is Moving, Update slides the camera toward a destination. The static
 * methods all act through the instance set in Awake, so they fail if called before it runs. Level
 * selection walks a 1-based current level across the children of levels and shows that level's
 * mission texts. StartLevel proceeds only when LevelUnlocker reports the level unlocked. Flags
 * left in PlayerPrefs by the in-game UI let Awake jump straight to the hangar or level select.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{

    public GameObject levels;
    public GameObject startButton;
    public GameObject pulseerBehindButtons;
    public GameObject startLevelButton;
    public GameObject HangerButton;
    public GameObject settingsBt;
    public TextMesh txtMissionName;
    public TextMesh txtMissionLocation;
    public TextMesh txtLevelDescription;
    public Animation canvasAnim;
    public Animation creditsAnim;
    public Animator basicLoading;

    private GameObject[] pilotLists;

    /// <summary>
    /// Moving is only a passing state: Update turns it into LevelSelect or MainMenu. Back has no
    /// case for it, so Escape does nothing during a move.
    /// </summary>
    enum State
    {
        MainMenu,
        Moving,
        LevelSelect,
        Hanger,
        Settings
    }
    private static Menu instance = null;
    /// <summary>
    /// Upper bound for NextLevel. The arrays below are indexed by currentLevel - 1, so each needs
    /// at least levelCount entries.
    /// </summary>
    public int levelCount = 3;
    public string[] missionNames = new string[5];
    public string[] missionLocations = new string[5];
    private Animation cameraAnim;
    private Transform cameraTrans;
    /// <summary>
    /// Time when the current camera move ends; every move sets it to now plus 0.5 s.
    /// </summary>
    private float moveLimitTime;
    private Vector3 distination;
    private int currentLevel;
    private State currentState;
    public Animator loading;
    /// <summary>
    /// One description per level, indexed by level - 1.
    /// </summary>
    private string[] levelDescriptions = new string[]
    { "ﻯ\u200Cﻪﺒﻧﺎﺟ \u200Cﻪﻤﻫ ﻢﺟﺎﻬﺗ ﺯﺍ ﺖﻋﺎﺳ ﻭﺩ ﺎﻬﻨﺗ ﺖﺷﺬﮔ ﺎﺑ \nﻰﻳﺍﻮﻫ ﻯﻭﺮﻴﻧ ﺭﻮﺸﻛ ﮎﺎﺧ ﻪﺑ ﻕﺍﺮﻋ ﻰﺜﻌﺑ ﺶﺗﺭﺍ\nﻪﺑ ﻰﻨﻜﺷ\u200Cﻥﺍﺪﻧﺩ ﺏﺍﻮﺟ ﻪﻴﺒﻴﻌﺷ ﻩﺎﮕﻳﺎﭘ ﻥﺍﺭﺎﺒﻤﺑ ﺎﺑ \n.ﺪﻫﺩ\u200Cﻰﻣ ﺭﻭﺩﺰﻣ ﻦﻤﺷﺩ ﻦﻳﺍ",
      "ﺩﺮﮕﻨﺳﻮﺳ ﺮﻬﺷ ﻑﺮﺼﺗ ﺎﺑ ﻕﺍﺮﻋ ﻰﺜﻌﺑ ﺶﺗﺭﺍ \nﺪﻨﭼ ﺎﻬﻨﺗ ﻰﻟﻭ ﺩﺮﻛ\u200Cﻰﻣ ﻝﺎﺒﻧﺩ ﺍﺭ ﻰﺗﺎﻐﻴﻠﺒﺗ ﻰﻓﺍﺪﻫﺍ\nﻯﻭﺮﻴﻧ ﺖﻛﺭﺎﺸﻣ ﺎﺑ ﻰﻳﺍﻮﻫ ﻯﻭﺮﻴﻧ ﺪﻌﺑ ﺖﻋﺎﺳ \n.ﺩﻮﻤﻧ ﺩﺍﺯﺁ ﺍﺭ ﺩﺮﮕﻨﺳﻮﺳ ﻰﻨﻴﻣﺯ ",
       "ﺯﺍ ﻰﻧﺎﺒﻴﺘﺸﭘ ﺎﺑ ﻰﻳﺍﻮﻫ ﻯﻭﺮﻴﻧ ﻉﺎﺠﺷ ﻥﺎﻧﺎﺒﻠﺧ\nﻯ\u200Cﻪﺘﻓﺮﺸﻴﭘ ﻯﺎﻫﺭﻭﺎﻨﺷ ﻰﻳﺎﻳﺭﺩ ﻯﻭﺮﻴﻧ ﻯﺎﻫ\u200Cﻥﺎﮕﻳ\nﻰﻳﺎﻳﺭﺩ ﻯﻭﺮﻴﻧ ﻭ ﻩﺩﺮﻛ ﻡﺪﻬﻨﻣ ﺍﺭ ﻰﻗﺍﺮﻋ\n.ﺪﻧﺯﺎﺳ\u200Cﻰﻣ ﺩﻮﺑﺎﻧ ﺍﺭ ﻰﺜﻌﺑ ﺶﺗﺭﺍ",
       "ﻰﻳﺍﻮﻫ ﻯﻭﺮﻴﻧ \"ﺱﺪﻘﻤﻟﺍ\u200Cﺖﻴﺑ ﺕﺎﻴﻠﻤﻋ\" ﺎﺑ ﻥﺎﻣﺰﻤﻫ\nﻥﺪﻴﺑﻮﻛ ﻢﻫﺭﺩ ﻭ ﻰﮕﻨﺟ ﺯﺍﻭﺮﭘ ﻰﺗﺭﻮﺳ 890 ﺎﺑ\nﻯﺍﺮﺑ ﺍﺭ ﺮﻬﺸﻣﺮﺧ ﻯﺯﺎﺳﺩﺍﺯﺁ ﺮﻴﺴﻣ ﻦﻤﺷﺩ\n.ﺩﺯﺎﺳ\u200Cﻰﻣ ﺭﺍﻮﻤﻫ ﻩﺎﭙﺳ ﻭ ﺶﺗﺭﺍ ﻥﺎﮔﺪﻨﻣﺯﺭ",
       "ﻰﻳﺍﻮﻫ ﻯﻭﺮﻴﻧ ﺖﻳﺭﻮﻣﺎﻣ ﺯﺍ ﻰﺸﺨﺑ ﻥﺍﻮﻨﻋ ﻪﺑ\nﺯﺍ ﺖﺳﺍﺮﺣ ﻭ ﺖﻈﻓﺎﺤﻣ ﻪﺑ ﺪﻳﺎﺑ ﻦﻜﻳﺯﺎﺑ\n.ﺩﺯﺍﺩﺮﭙﺑ ﺱﺭﺎﻓ ﺞﻴﻠﺧ ﻰﻧﺍﺮﻳﺍ ﻯﺎﻫ\u200Cﺶﻜﺘﻔﻧ",
        "ﺭﻮﻈﻨﻣ ﻪﺑ 8 ﺮﺠﻔﻟﺍﻭ ﺕﺎﻴﻠﻤﻋ ﻥﺎﻳﺮﺟ ﺭﺩ \nﺯﺍ ﻰﻧﺎﺒﻴﺘﺸﭘ ﺎﺑ ﻰﻳﺍﻮﻫ ﻯﻭﺮﻴﻧ ﻭﺎﻓ ﻯ\u200Cﻩﺮﻳﺰﺟ ﻑﺮﺼﺗ \nﻰﻣﺎﻈﻧ ﻥﺍﻮﺗ ﻡﺎﻤﺗ ﺎﺑ ﻪﻠﺑﺎﻘﻣ ﻪﺑ ﻰﻨﻴﻣﺯ ﻯﻭﺮﻴﻧ \n.ﺩﺯﺍﺩﺮﭘ\u200Cﻰﻣ ﺍﻮﻫ ﻭ ﺎﻳﺭﺩ ﻦﻴﻣﺯ ﺭﺩ ﻰﺜﻌﺑ ﺶﺗﺭﺍ ",
        "ﻪﺑ ﺍﺭ ﺎﻫ\u200Cﻥﺁ ﺶﻳﺎﻫ\u200Cﻩﺪﻨﮕﻨﺟ ﺖﻈﻓﺎﺤﻣ ﻯﺍﺮﺑ ﻕﺍﺮﻋ \nﻞﻘﺘﻨﻣ ﺪﻴﻟﻮﻟﺍ ﺭﺩ ﺵﺭﻮﺸﻛ ﮎﺎﺧ ﻯ\u200Cﻪﻄﻘﻧ ﻦﻳﺮﺗﺭﻭﺩ \n ﺕﺎﻴﻠﻤﻋ ﻦﻳﺮﺗ\u200Cﻩﺪﻴﭽﻴﭘ ﻰﻧﺍﺮﻳﺍ ﻥﺎﺑﺎﻘﻋ ﺎﻣﺍ ﺪﻨﻛ\u200Cﻰﻣ \nﺪﻴﻟﻮﻟﺍ ﻩﺎﮕﻳﺎﭘ ﻪﺳ ﻭ ﻩﺩﺯ ﻢﻗﺭ ﺍﺭ ﻥﺮﻗ ﻰﻳﺍﻮﻫ\n.ﺪﻨﻨﻛ\u200Cﻰﻣ ﻥﺍﺭﺎﺒﻤﺑ ﺍﺭ 3-ﭺﺍ ﻪﺑ ﻡﻮﺳﻮﻣ "
    };

    void Awake()
    {
        instance = this;
        cameraAnim = Camera.main.GetComponent<Animation>();
        cameraTrans = cameraAnim.transform;
        // Clamped to the number of tiles under levels, so GetChild(currentLevel - 1) stays in
        // range.
        currentLevel = Mathf.Min(PlayerPrefs.GetInt("currentLevel", 1), levels.transform.childCount);
        // Must be assigned before the Hanger() call just below, which moves the camera to this
        // position.
        hangerPos = new Vector3(20, 0, cameraTrans.position.z);
        if (PlayerPrefs.GetInt("DirectToHanger", 0) == 1)
        {
            // Each flag is cleared before it is acted on, so it takes effect once per request.
            PlayerPrefs.SetInt("DirectToHanger", 0);
            Hanger();
        }
        if (PlayerPrefs.GetInt("DirectToLevelSelect", 0) == 1)
        {
            PlayerPrefs.SetInt("DirectToLevelSelect", 0);
            StartButton();
        }
        pilotLists = new GameObject[loading.transform.childCount];
        for (int i = 0; i < loading.transform.childCount - 1; i++)
            pilotLists[i] = loading.transform.GetChild(i).gameObject;
    }

    void Start()
    {
        // A stored -1 starts the rating intent on startup; Rate then stores 1, so it does not
        // repeat.
        if (PlayerPrefs.GetInt("Rated", 0) == -1)
        {
            print("Rate On Decive");
            Rate();
        }
    }

    public void BackToLevel()
    {
        // Level N lives at build index N + 1, the same mapping GoToLevel uses.
        SceneManager.LoadScene(PlayerPrefs.GetInt("LastLevel") + 1);
    }

    /// <summary>
    /// Shows the level-select objects and zooms the camera in. The canvas animation is blended in
    /// only when coming from MainMenu; from the hangar it is skipped. Ends in Moving toward the
    /// current level's tile.
    /// </summary>
    public static void StartButton()
    {
        instance.levels.SetActive(true);
        instance.startButton.SetActive(false);
        instance.settingsBt.SetActive(false);
        instance.pulseerBehindButtons.SetActive(true);

        instance.cameraAnim["CameraZoom"].speed = 1f;
        instance.cameraAnim["CameraZoom"].time = 0f;
        instance.cameraAnim.Play("CameraZoom");
        if (instance.currentState == State.MainMenu)
        {
            instance.canvasAnim["LevelSelectIn"].time = 0f;
            instance.canvasAnim["LevelSelectIn"].speed = 1f;
            instance.canvasAnim.Blend("LevelSelectIn");
        }

        instance.currentState = State.Moving;
        instance.distination = instance.levels.transform.GetChild(Mathf.Min(instance.currentLevel - 1, instance.levels.transform.childCount - 1)).position - new Vector3(0, 0.5f, 10);
        instance.moveLimitTime = Time.time + 0.5f;
        // SetLevelInfo replaces the destination set above, and passing 0 resets the first tile.
        instance.SetLevelInfo(0, instance.currentLevel);
    }

    /// <summary>
    /// Plays CameraZoom and LevelSelectIn backwards from their ends. The camera move home starts
    /// 0.5 s later, in ZoomBack.
    /// </summary>
    public void BackFromLevelSelect()
    {
        instance.cameraAnim["CameraZoom"].speed = -1f;
        instance.cameraAnim["CameraZoom"].time = instance.cameraAnim["CameraZoom"].length;
        instance.cameraAnim.Play("CameraZoom");
        instance.cameraAnim.Blend("CameraSD");

        instance.canvasAnim["LevelSelectIn"].time = instance.canvasAnim["LevelSelectIn"].length;
        instance.canvasAnim["LevelSelectIn"].speed = -1f;
        instance.canvasAnim.Play("LevelSelectIn");
        instance.StartCoroutine(ZoomBack(0.5f));
    }

    /// <summary>
    /// The move ends at x = 0, so Update then resolves the state to MainMenu.
    /// </summary>
    IEnumerator ZoomBack(float delay)
    {
        yield return new WaitForSeconds(delay);
        instance.currentState = State.Moving;
        instance.distination = new Vector3(0, 0, -10);
        instance.moveLimitTime = Time.time + 0.5f;
        instance.levels.SetActive(false);
        instance.pulseerBehindButtons.SetActive(false);
        instance.startButton.SetActive(true);
        instance.settingsBt.SetActive(true);
    }

    /// <summary>
    /// Arguments evaluate left to right, so the first one is the old zero-based index before the
    /// increment: at level 2 this calls SetLevelInfo(1, 3).
    /// </summary>
    public static void NextLevel()
    {
        if (instance.currentLevel < instance.levelCount)
            instance.SetLevelInfo(instance.currentLevel - 1, ++instance.currentLevel);
    }

    public static void PreviousLevel()
    {
        if (instance.currentLevel > 1)
            instance.SetLevelInfo(instance.currentLevel - 1, --instance.currentLevel);
    }

    /// <summary>
    /// Shrinks the previous tile back to scale 1 and hides its markers. It then aims the camera 1
    /// unit below and 10 units in front of the new tile. For an unlocked level it doubles the
    /// tile's scale and shows its markers and the start and hangar buttons. Level 7 never shows the
    /// kill marker. Mission texts update either way.
    /// </summary>
    void SetLevelInfo(int lastActiveLvl, int currentLvl)
    {
        currentState = State.Moving;

        Transform levelTemp = levels.transform.GetChild(lastActiveLvl);
        levelTemp.localScale = Vector3.one;
        levelTemp.GetChild(1).gameObject.SetActive(false);
        levelTemp.GetChild(2).gameObject.SetActive(false);
        Transform selectedLevel = levels.transform.GetChild(currentLvl - 1);
        distination = selectedLevel.position - new Vector3(0, 1, 10);

        if (LevelUnlocker.LastUnlockedLevel >= currentLvl)
        {
            selectedLevel.localScale = new Vector3(2, 2, 2);
            selectedLevel.GetChild(1).gameObject.SetActive(true);
            if (currentLvl != 7)
                selectedLevel.GetChild(2).gameObject.SetActive(true);
            pulseerBehindButtons.SetActive(true);
            startLevelButton.SetActive(true);
            HangerButton.SetActive(true);
        }
        else
        {
            pulseerBehindButtons.SetActive(false);
            startLevelButton.SetActive(false);
            HangerButton.SetActive(false);
        }

        moveLimitTime = Time.time + 0.5f;

        txtMissionName.text = missionNames[currentLvl - 1];
        txtMissionLocation.text = missionLocations[currentLvl - 1];
        txtLevelDescription.text = levelDescriptions[currentLvl - 1];
    }

    public static void StartLevel()
    {
        // A locked level only plays a miss sound.
        if (instance.currentLevel <= LevelUnlocker.LastUnlockedLevel)
        {
            // Records which level is being started, which BackToLevel reads to reload it.
            PlayerPrefs.SetInt("LastLevel", instance.currentLevel);
            PlayerPrefs.SetString("LastPlace", "Menu");

            instance.canvasAnim["LevelSelectIn"].time = instance.canvasAnim["LevelSelectIn"].length;
            instance.canvasAnim["LevelSelectIn"].speed = -1f;
            instance.canvasAnim.Play("LevelSelectIn");
            // pilotLists is indexed by level - 1.
            instance.pilotLists[instance.currentLevel - 1].SetActive(true);
            instance.loading.SetTrigger("Loading");

            
            instance.StartCoroutine(instance.LaodCurrentLevel());
            AudioManager.PlaySoundSingle("StartButton");
            AudioManager.BackgroundMusicStatus(false);
        }
        else
        {
            AudioManager.PlaySoundSingle("TargetMiss");
        }
        
    }

    /// <summary>
    /// Android only. Builds an ACTION_EDIT intent whose data is a details URI for this app's bundle
    /// identifier and limits it to one store package. It starts the intent from the current Unity
    /// activity, then stores 1 in "Rated".
    /// </summary>
    public static void Rate()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_EDIT"));
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "bazaar://details?id=" + Application.bundleIdentifier);
        intentObject.Call<AndroidJavaObject>("setData", uriObject);
        intentObject.Call<AndroidJavaObject>("setPackage", "com.farsitel.bazaar");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
        PlayerPrefs.SetInt("Rated", 1);
    }

    /// <summary>
    /// Waits a delay chosen per level: 3 s for level 1, 4 s for level 6, 7 s for levels 2–5 and 7,
    /// and 2 s for any other. It then hides the buttons and fires "Loaded" on the loading animator.
    /// </summary>
    IEnumerator LaodCurrentLevel()
    {
        float delay;

        switch (currentLevel)
        {
            case 1:
                delay = 3;
                break;
            case 2:
                delay = 7;
                break;
            case 3:
                delay = 7;
                break;
            case 4:
                delay = 7f;
                break;
            case 5:
                delay = 7f;
                break;
            case 6:
                delay = 4;
                break;
            case 7:
                delay = 7;
                break;
            default:
                delay = 2;
                break;
        }

        yield return new WaitForSeconds(delay);

        startLevelButton.SetActive(false);
        HangerButton.SetActive(false);
        loading.SetTrigger("Loaded");
    }

    public void GoToLevel()
    {
        // Loads build index currentLevel + 1.
        SceneManager.LoadScene(currentLevel + 1);
    }
    private Vector3 hangerPos;
    
    /// <summary>
    /// Jumps the camera to hangerPos instead of using the Moving state, and sets the orthographic
    /// size to 5. Back then leaves through BackHanger.
    /// </summary>
    public static void Hanger()
    {
        instance.canvasAnim["HangerIn"].time = 0f;
        instance.canvasAnim["HangerIn"].speed = 1f;
        instance.canvasAnim.Play("HangerIn");

        if (instance.currentState == State.MainMenu)
        {
            instance.canvasAnim["LevelSelectIn"].time = 0f;
            instance.canvasAnim["LevelSelectIn"].speed = 1f;
            instance.canvasAnim.Blend("LevelSelectIn");
        }


        instance.currentState = State.Hanger;
        instance.cameraTrans.position = instance.hangerPos;
        Camera.main.orthographicSize = 5;
        instance.cameraAnim.Play("CameraHanger");
    }
    /// <summary>
    /// Settings, Credits, Help and Extra all set the Settings state, so Back runs BackSettings.
    /// Settings and Extra shift the camera from where it is by 40 and 100. Credits and Help place
    /// it at x = 60 and 80.
    /// </summary>
    public static void Settings()
    {
        Camera.main.transform.position = Camera.main.transform.position + Vector3.right * 40;
        instance.currentState = State.Settings;

        instance.canvasAnim["LevelSelectIn"].time = 0f;
        instance.canvasAnim["LevelSelectIn"].speed = 1f;
        instance.canvasAnim.Play("LevelSelectIn");
    }

    public static void Credits()
    {
        Camera.main.transform.position = Vector3.right * 60;
        instance.currentState = State.Settings;

        instance.canvasAnim["LevelSelectIn"].time = 0f;
        instance.canvasAnim["LevelSelectIn"].speed = 1f;
        instance.canvasAnim.Play("LevelSelectIn");

        // Stopping first restarts the credits animation from the beginning.
        instance.creditsAnim.Stop();
        instance.creditsAnim.Play();
    }

    public static void Help()
    {
        Camera.main.transform.position = Vector3.right * 80;
        instance.currentState = State.Settings;

        instance.canvasAnim["LevelSelectIn"].time = 0f;
        instance.canvasAnim["LevelSelectIn"].speed = 1f;
        instance.canvasAnim.Play("LevelSelectIn");
    }
    public static void Extra()
    {
        Camera.main.transform.position = Camera.main.transform.position + Vector3.right * 100;
        instance.currentState = State.Settings;

        instance.canvasAnim["LevelSelectIn"].time = 0f;
        instance.canvasAnim["LevelSelectIn"].speed = 1f;
        instance.canvasAnim.Play("LevelSelectIn");
    }

    public static void GodMode()
    {
    }
    public static void Gallery()
    {
        instance.StartCoroutine(instance.BasicLoading("Gallery"));
    }

	/// <summary>
	/// Fires the loading animation, waits 1.5 s for it, then loads the named scene.
	/// </summary>
	IEnumerator BasicLoading(string levelName)
	{
        basicLoading.SetTrigger("BasicLoading");
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene(levelName);
	}

    public static void Doran()
    {
        instance.StartCoroutine(instance.BasicLoading("Prologue"));
    }

    /// <summary>
    /// Puts the camera back at (0, 0, -10) and plays LevelSelectIn backwards.
    /// </summary>
    public static void BackSettings()
    {
        Camera.main.transform.position = Vector3.zero - Vector3.forward * 10;
        instance.currentState = State.MainMenu;

        instance.canvasAnim["LevelSelectIn"].time = instance.canvasAnim["LevelSelectIn"].length;
        instance.canvasAnim["LevelSelectIn"].speed = -1f;
        instance.canvasAnim.Play("LevelSelectIn");
    }

    /// <summary>
    /// Leaves the hangar for level select, not the main menu. StartButton runs while the state is
    /// still Hanger, so it skips its canvas blend.
    /// </summary>
    public void BackHanger()
    {

        instance.canvasAnim["HangerIn"].time = instance.canvasAnim["HangerIn"].length;
        instance.canvasAnim["HangerIn"].speed = -1f;
        instance.canvasAnim.Play("HangerIn");
        
        Camera.main.transform.position = -Vector3.forward * 10;
        StartButton();
    }
    public void Back()
	{
        AudioManager.PlaySoundSingle("Click");
        switch (currentState)
        {
            case State.MainMenu:
                Application.Quit();
                break;
            case State.LevelSelect:
                BackFromLevelSelect();
                break;
            case State.Hanger:
                BackHanger();
                break;
            case State.Settings:
                BackSettings();
                break;
        }
	}

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
            Back();

        if (currentState == State.Moving)
        {
            // InverseLerp(0.5, 0, remaining) rises from 0 at the start of a move to 1 at its end.
            // With 0.25 s left, the camera covers half the remaining gap that frame. Once
            // moveLimitTime has passed, the factor clamps to 1 and the camera lands exactly on the
            // destination.
            cameraTrans.position = Vector3.Lerp(cameraTrans.position, distination, Mathf.InverseLerp(0.5f, 0, moveLimitTime - Time.time));
            if (Time.time > moveLimitTime)
            {
                // The final camera x picks the state: more than 0.05 from 0 means level select,
                // otherwise main menu.
                if (Mathf.Abs(cameraTrans.position.x) > 0.05f)
                    instance.currentState = State.LevelSelect;
                else
                    instance.currentState = State.MainMenu;
            }
        }
    }
}
