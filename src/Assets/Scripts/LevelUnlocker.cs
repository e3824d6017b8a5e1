/*
 * Sets up one level tile on the level-select map from saved progress. The object's name is read as
 * its level number. Tiles up to the saved "currentLevel" get the unlocked sprite, their label, an
 * enabled collider and the objective markers. A tile beyond that gets sprite, label and collider
 * only when a "<name>_Stars" key exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelUnlocker : MonoBehaviour {

    public Sprite unlockedBG;
    public Sprite bombObjectiveDone;
    public Sprite enemyKillObjectiveDone;
    public string Objective1Name = "BombObjective";
    public string Objective2Name = "KillObjective";

    private string levelName;
    private Transform myTrans;
    private SpriteRenderer spriteRenderer;
    private BoxCollider collider;
    private TextMesh txtName;
    private Animation loading;
    private SpriteRenderer enemyKillObj, BombTargetObj;

    /// <summary>
    /// Shared by every tile. Each tile's Awake reloads it from the same key, and Menu reads it
    /// through LastUnlockedLevel.
    /// </summary>
    private static int currentLevel;
    public static int LastUnlockedLevel { get { return currentLevel; } }

    void Awake()
    {
        levelName = name;
        myTrans = transform;
        currentLevel = PlayerPrefs.GetInt("currentLevel", 1);
        spriteRenderer = GetComponent<SpriteRenderer>();
        collider = GetComponent<BoxCollider>();
        // Expects the tile's children in this order: 0 holds the label, 1 the bomb marker, 2 the
        // kill marker.
        txtName = myTrans.GetChild(0).GetComponent<TextMesh>();
        loading = Camera.main.transform.GetChild(0).GetComponent<Animation>();

        BombTargetObj = myTrans.GetChild(1).GetComponent<SpriteRenderer>();
        enemyKillObj = myTrans.GetChild(2).GetComponent<SpriteRenderer>();

        int levelNumber;
        // A name that does not parse leaves levelNumber at 0, which then passes the unlock check
        // below.
        int.TryParse(levelName, out levelNumber);
        if (levelNumber <= currentLevel)
        {
            spriteRenderer.sprite = unlockedBG;
            txtName.text = levelName;
            collider.enabled = true;
            BombTargetObj.enabled = enemyKillObj.enabled = true;

            // The keys are built from the level number plus one: tile "2" reads "3_BombObjective"
            // and "3_KillObjective", and a stored 1 swaps in the done sprite.
            if(PlayerPrefs.GetInt((levelNumber + 1) + "_" + Objective1Name) == 1)
            {
                BombTargetObj.sprite = bombObjectiveDone;
            }
            if (PlayerPrefs.GetInt((levelNumber + 1) + "_" + Objective2Name) == 1)
            {
                enemyKillObj.sprite = enemyKillObjectiveDone;
            }

        }
        else if (PlayerPrefs.HasKey(levelName + "_Stars"))
        {
            spriteRenderer.sprite = unlockedBG;
            txtName.text = levelName;
            collider.enabled = true;
        }
    }

    void OnMouseUp()
    {
    }
}
