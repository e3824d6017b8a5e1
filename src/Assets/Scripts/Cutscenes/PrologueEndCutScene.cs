/*
 * Public steps of the prologue's ending cutscene: turning on the cutscene camera, animator and
 * particles, playing named sounds and music, and changing the time scale. LoadScene records the
 * prologue as done, which Starter reads, and returns to the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PrologueEndCutScene : MonoBehaviour
{
    public GameObject cutsceneCamera;
    public Animator anim;
    public GameObject particle;

    public AudioClip explosionAudio;
    public AudioClip Music;

    public void Explosion()
    {
        cutsceneCamera.SetActive(true);
        anim.enabled = true;
        particle.SetActive(true);
    }

    public void ExpAudio()
    {
        AudioManager.PlaySoundSingle("Ejlas Explosion");
    }

    public void music()
    {
        GetComponent<AudioSource>().clip = Music;
        GetComponent<AudioSource>().Play();
    }

    public void slowMotion()
    {
        // Slows all scaled time to 30% until resetTimeScale runs.
        Time.timeScale = 0.3f;
    }

    public void resetTimeScale()
    {
        Time.timeScale = 1f;
    }

    public void ThunderSound()
    {
        AudioManager.PlaySoundSingle("Saeghe");
    }

    public void LoadScene()
    {
        // Starter reads this key to skip the prologue on later launches.
        PlayerPrefs.SetInt("prologueCompeleted", 1);
        PlayerPrefs.SetInt("LastLevel", 1);
        SceneManager.LoadScene("Menu");
    }
}
