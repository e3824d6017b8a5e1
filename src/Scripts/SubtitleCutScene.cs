/*
 * Shows cut-scene subtitles. When PlayerWeaponDisabler reports the player disabled, it waits three
 * seconds and enables the Animator, and each ShowNext call displays the next string.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class SubtitleCutScene : MonoBehaviour
{
    Animator myAnim;

    public string[] subtitles;
    Text txtSubtitle;
    int counter;
    // Use this for initialization
    void Awake()
    {
        PlayerWeaponDisabler.OnPlayerDisabled += StartDialogue;
        txtSubtitle = GetComponent<Text>();
        myAnim = GetComponent<Animator>();

    }

    IEnumerator delayBeforeDialogue()
    {
        yield return new WaitForSeconds(3f);
        myAnim.enabled = true;
    }

    void StartDialogue()
    {
        StartCoroutine(delayBeforeDialogue());
    }

    void OnDestroy()
    {
        PlayerWeaponDisabler.OnPlayerDisabled -= StartDialogue;
    }

    public void ShowNext()
    {
        // The counter is never reset, so there must be no more calls than entries in subtitles.
        txtSubtitle.text = subtitles[counter++];
    }
}
