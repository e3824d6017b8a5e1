/*
 * On mouse release, an object named "LevelUp Button" asks the Upgrade on its parent to buy the
 * next level; any other name does nothing.
 */
using UnityEngine;

public class UpgradeButton : MonoBehaviour {

    private string buttonName;
    
    private Upgrade upgradeBar;

    void Awake ()
    {
        buttonName = name;
        upgradeBar = transform.parent.GetComponent<Upgrade>();
    }
    void OnMouseUp()
    {
        switch (buttonName)
        {
            case "LevelUp Button": upgradeBar.LevelUp(); break;
        }
    }
}
