/*
 * Listens for level completion and, on the first completion, changes the saved rating flag from
 * its default 0 to -1; other values are left as they are.
 */
using EasyMobile;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Rate : MonoBehaviour
{
    void Awake()
    {
        GameController.OnLevelComplete += LevelCompleteMenu;
    }
    private void OnDestroy()
    {
        GameController.OnLevelComplete -= LevelCompleteMenu;
    }
    private void LevelCompleteMenu()
    {
        if (PlayerPrefs.GetInt("Rated", 0) == 0)
        {
            PlayerPrefs.SetInt("Rated", -1);
        }
    }
}
