/*
 * Plays the level-objectives intro. Start shows the level description unless the last place saved
 * was the menu, in which case it saves the level marker. At level start it fires the animator
 * trigger and plays a sound once, and Talk and Impact play named clips.
 */
using UnityEngine;

public class Bisim : MonoBehaviour {

    public GameObject levelDescription;
    public string ObjectiveAudioClipName = "Ahdaf";
    public bool shouldItDisplay = true;
	// Use this for initialization
	void Awake () {
        GameController.OnLevelBegin += DisplayObjectives;
    }

    void Start()
    {
        // A missing key counts as the menu.
        if (PlayerPrefs.GetString("LastPlace", "Menu") != "Menu")
        {
            levelDescription.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetString("LastPlace", "Level");
        }
    }

    void DisplayObjectives () {

        if (shouldItDisplay)
        {
            GetComponent<Animator>().SetTrigger("Ahdaf");
            AudioManager.PlaySoundSingle("Bisim");
        }
        // Removes itself after the first call, so objectives show once; OnDestroy removes it too,
        // which does nothing if it is already gone.
        GameController.OnLevelBegin -= DisplayObjectives;
	
	}

    void OnDestroy()
    {
        GameController.OnLevelBegin -= DisplayObjectives;
    }

    public void Talk()
    {
        AudioManager.PlaySoundSingle(ObjectiveAudioClipName);
    }

    public void Impact()
    {
        AudioManager.PlaySoundSingle("Impact");
    }
}
