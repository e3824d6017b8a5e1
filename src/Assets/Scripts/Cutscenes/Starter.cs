/*
 * Startup scene script: starts OneSignal push notifications, waits three seconds, then loads the
 * prologue on the first run or the menu once the prologue flag is saved.
 */
using UnityEngine;
using System.Collections;
using EasyMobile;

public class Starter : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER")
        .HandleNotificationOpened(HandleNotificationOpened)
        .EndInit();
        StartCoroutine(wait());
    }

    IEnumerator wait()
    {
        // WaitForSeconds uses scaled time, so a time scale other than 1 changes the wait.
        yield return new WaitForSeconds(3);
        if (PlayerPrefs.GetInt("prologueCompeleted", 0) == 0)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Prologue");
        }
        else
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
        }

    }

    static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
    }

}
