/*
 * Drives the in-game overlay. It listens to GameController's static pause, game-over and
 * level-complete events to show or hide the pause and ability panels and to fill in the level-end
 * panel. Awake subscribes and OnDestroy unsubscribes, so the handlers last exactly as long as this
 * object. Initialize must run before the first pause event, because ShowMenu and HideMenu use the
 * player and ability references it looks up. Every scene-changing method first restores normal
 * time settings.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InGameUI : MonoBehaviour
{

    [SerializeField] private GameObject pauseMenu;
    [SerializeField] private GameObject abilities;
    [SerializeField] private Image background;
    [SerializeField] private Animator LevelEndMenu;

    private AbilityUI abilityUI;
    private Player player;

    public Text txtStars, txtGameOver;

    /// <summary>
    /// Only the first instance to wake is stored; a later one still subscribes to the events but is
    /// never returned by Instance.
    /// </summary>
    static InGameUI instance = null;

    public static InGameUI Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        if (instance == null)
            instance = this;
        pauseMenu.SetActive(false);
        abilities.SetActive(false);
        GameController.OnHalfPaused += ShowMenu;
        GameController.OnHalfUnpaused += HideMenu;
        GameController.OnGameOver += GameOverMenu;
        GameController.OnLevelComplete += LevelCompleteMenu;
    }

    public void Initialize()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        abilityUI = abilities.GetComponentInChildren<AbilityUI>();

        abilityUI.Initialize();
    }
    /// <summary>
    /// The events are static, so without unsubscribing they would keep calling into this destroyed
    /// object after a scene reload.
    /// </summary>
    void OnDestroy()
    {
        GameController.OnHalfPaused -= ShowMenu;
        GameController.OnHalfUnpaused -= HideMenu;
        GameController.OnGameOver -= GameOverMenu;
        GameController.OnLevelComplete -= LevelCompleteMenu;
    }

    void ShowMenu()
    {
        pauseMenu.SetActive(true);
        // The ability panel is repositioned while still inactive, before it is shown.
        abilityUI.CorrectPosition();
        abilities.SetActive(true);
    }

    void HideMenu()
    {
        pauseMenu.SetActive(false);
        abilities.SetActive(false);
        // Closing the pause menu hands control back to the player; player is null until Initialize
        // has run.
        player.EnableInput();
    }

    public void SetBackGroundAlpha(float alpha)
    {
        Color tempColor = background.color;
        tempColor.a = alpha;
        background.color = tempColor;
    }

    /// <summary>
    /// Unity keeps timeScale and fixedDeltaTime across scene loads, so each of these methods resets
    /// them first; otherwise a pause or slowdown would carry into the next scene.
    /// </summary>
    public void ReturnToMenu()
    {
        Time.timeScale = 1;
        Time.fixedDeltaTime = GameController.Instance.DefaultFixedDeltaTime;
        SceneManager.LoadScene(1);
    }
    public void Reset()
    {
        Time.timeScale = 1;
        Time.fixedDeltaTime = GameController.Instance.DefaultFixedDeltaTime;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Hanger()
    {
        Time.timeScale = 1;
        Time.fixedDeltaTime = GameController.Instance.DefaultFixedDeltaTime;
        // Menu.Awake reads this flag, clears it and opens the hangar straight away.
        PlayerPrefs.SetInt("DirectToHanger", 1);
        SceneManager.LoadScene("Menu");
    }

    public void LevelSelect()
    {
        Time.timeScale = 1;
        Time.fixedDeltaTime = GameController.Instance.DefaultFixedDeltaTime;
        PlayerPrefs.SetInt("DirectToLevelSelect", 1);
        SceneManager.LoadScene("Menu");
    }

    void GameOverMenu()
    {
        txtStars.text = StarManager.ThisLevelStars.ToString();
        txtGameOver.text = "ﻖﻓﻮﻣﺎﻧ ﺕﺎﻴﻠﻤﻋ"; //"Game Over";
        txtGameOver.color = Color.red;
        LevelEndMenu.SetTrigger("Gameover");
        AudioManager.PlaySoundSingle("Gameover");
        AudioManager.BackgroundMusicStatus(false);
    }
    /// <summary>
    /// Title and colour are set before EvaluateObjectives, which replaces them when an objective
    /// fails.
    /// </summary>
    void LevelCompleteMenu()
    {
        txtStars.text = StarManager.ThisLevelStars.ToString();
        txtGameOver.text = "ﻖﻓﻮﻣ ﺕﺎﻴﻠﻤﻋ"; //"Level Complet";
        txtGameOver.color = Color.green;
        LevelEndMenu.SetTrigger("LevelCompelete");
        EvaluateObjectives();
        AudioManager.PlaySoundSingle("LevelCompelete");
        AudioManager.BackgroundMusicStatus(false);

    }

    /// <summary>
    /// Stops at the first objective whose Evaluate returns false; an empty list counts as
    /// completed. On success the saved "currentLevel" is raised to this scene's build index and
    /// never lowered. Menu loads level N from build index N + 1, so finishing level 2 (build index
    /// 3) stores 3, which unlocks level 3.
    /// </summary>
    void EvaluateObjectives()
    {
        bool CompletedLevel = true;
        foreach (Objective obj in ObjectiveManager.Instance.objectives)
        {
            if (obj.Evaluate() == false)
            {
                CompletedLevel = false;
                break;
            }
        }
        if (CompletedLevel)
        {
            if (PlayerPrefs.GetInt("currentLevel", 1) < SceneManager.GetActiveScene().buildIndex)
                PlayerPrefs.SetInt("currentLevel", SceneManager.GetActiveScene().buildIndex);
        }
        else
        {
            txtGameOver.text = "ﻡﺎﻤﺗﺎﻧ ﺕﺎﻴﻠﻤﻋ";//"Level UnComplet";
            txtGameOver.color = Color.gray;
        }

    }
}
