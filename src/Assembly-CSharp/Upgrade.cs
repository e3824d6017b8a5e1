/*
 * Shows and buys one upgrade, stored in PlayerPrefs under upgradeName. Level -1 means not bought,
 * and Costs[level + 1] is the next price in stars. The static OnSetVisual event makes every
 * enabled Upgrade refresh together, because a purchase changes the star balance each row compares
 * against.
 */
using UnityEngine;

using UnityEngine.UI;

public class Upgrade : MonoBehaviour {

    public static event GameEvent.Empty OnSetVisual;

    public string upgradeName;

    public int[] Costs = new int[] {10,20,30,40,50};

    public int defaultLevel = -1;

    private SpriteRenderer UpgradeIcon;
    private TextMesh txtCost;
    private SpriteRenderer upgradeButton;
    private SpriteRenderer[] cells;

    private int cellCount;

    private int currentLevel;

    void OnEnable()
    {
        OnSetVisual += SetupVisual;
    }

    void OnDisable()
    {
        OnSetVisual -= SetupVisual;
    }
    void Awake()
    {
        UpgradeIcon = GetComponent<SpriteRenderer>();
        // The cells are all children except the last three. The second-to-last child holds the
        // cost text, the last is the button, and the child at childCount - 3 is not read here.
        cellCount = transform.childCount-3;
        cells = new SpriteRenderer[cellCount];

        for (int i = 0; i < cellCount; i++)
            cells[i] = transform.GetChild(i).GetComponent<SpriteRenderer>();

        currentLevel = PlayerPrefs.GetInt(upgradeName, defaultLevel);

        txtCost = transform.GetChild(transform.childCount-2).GetComponent<TextMesh>();
        upgradeButton = transform.GetChild(transform.childCount - 1).GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        // Each Upgrade raises the event in Start, which refreshes every row subscribed at that
        // point.
        OnSetVisual();  
    }

    public void LevelUp()
    {
        currentLevel = PlayerPrefs.GetInt(upgradeName, defaultLevel);

        // With the default costs, level -1 needs 10 stars and level 3 needs 50. At the last level
        // SetupVisual has disabled the button's collider.
        if (StarManager.Stars >= Costs[currentLevel+1])
        {
            // The pre-increment moves to the new level before indexing, so the cost charged is the
            // one just checked.
            StarManager.Stars -= Costs[++currentLevel];
            PlayerPrefs.SetInt(upgradeName, currentLevel);

            AudioManager.PlaySoundSingle("Upgrade");

            OnSetVisual();
        }
        else
        {
            AudioManager.PlaySoundSingle("TargetMiss");
            StarManager.NotEnoughStars();
        }
    }

    private void SetupVisual()
    {
        // True while a next level exists. Otherwise the cost shows "-" and the button is disabled.
        if (Costs.Length > currentLevel+1)
        {
            txtCost.text = "" + Costs[currentLevel+1];

            if (StarManager.Stars >= Costs[currentLevel + 1])
            {
                upgradeButton.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                upgradeButton.GetComponent<Animation>().Play();
                // An unbought row is drawn grey: fully opaque when affordable, and at alpha 102
                // when not.
                if (currentLevel == -1)
                {
                    UpgradeIcon.color = new Color32(178, 178, 178, 255);
                    foreach (SpriteRenderer sprite in cells)
                        sprite.color = new Color32(178, 178, 178, 255);
                }
            }
            else
            {
                upgradeButton.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                upgradeButton.GetComponent<Animation>().Stop();
                if (currentLevel == -1)
                {
                    UpgradeIcon.color = new Color32(178, 178, 178, 102);
                    foreach (SpriteRenderer sprite in cells)
                        sprite.color = new Color32(178, 178, 178, 102);
                }
            }
        }
        else
        {
            Debug.Log(upgradeName + ", " + Costs.Length + ", " + currentLevel);

            txtCost.text = "-";
            upgradeButton.GetComponent<BoxCollider2D>().enabled = false;
            upgradeButton.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
            upgradeButton.GetComponent<Animation>().Stop();
        }

        // upgraded icon
        if (currentLevel >= 0)
        {
            UpgradeIcon.color = new Color32(0, 255, 177, 255);

            foreach (SpriteRenderer sprite in cells)
                sprite.color = new Color32(0, 255, 177, 255);
            // A bought row turns every cell green-cyan, then the first currentLevel cells yellow;
            // at level 2, cells 0 and 1 are yellow. The icon turns yellow at the last level.
            for (int i = 0; i < currentLevel; i++)
                cells[i].color = new Color32(252, 208, 96, 255);

            if (currentLevel == Costs.Length-1)
                UpgradeIcon.color = new Color32(252, 208, 96, 255);
        }
    }

}
