/*
 * Drives the fire-rate HUD. Each pickup event plays a sound and animations, moves the fill bar up
 * one step, and after a one-second delay plays the next voice clip. The bar turns yellow once it
 * is effectively full.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FireRateVisual : MonoBehaviour {

    private const float StartFillValue = 0.10f;
    private const int firerateCount = 5;

    public Animator BisimAnim;

    private Animation myAnim;

    private float currentFillValue;
    private float valuePerPickUps;

    private Image bulletIcon;
    private Image fillBar;

    private int counter;

    private string[] dialogueAudioFileNames = new string[] { "KheyliKHoob", "BesiarAli", "Fogholade", "Sharafet", "NahayateGhodrat" };
	// Use this for initialization
	void Awake () {
        currentFillValue = StartFillValue;

        // Each pickup adds (1 - 0.10) / 5 = 0.18, so five pickups take the bar from 0.10 to 1.0.
        valuePerPickUps = (1 - StartFillValue) / firerateCount;

        bulletIcon = transform.GetChild(0).GetComponent<Image>();
        fillBar =  transform.GetChild(1).GetComponent<Image>();

        myAnim = GetComponent<Animation>();
	}
	
    void OnEnable()
    {
        FireRatePickup.OnFireratePickedUp += PickedUp;
    }

    void OnDisable()
    {
        FireRatePickup.OnFireratePickedUp -= PickedUp;
    }

    void PickedUp()
    {
        AudioManager.PlaySoundSingle("Bisim");
        myAnim.Play();
        BisimAnim.SetTrigger("Talk");
        StartCoroutine(DelayBeforeDialogue());

        currentFillValue += valuePerPickUps;
        fillBar.fillAmount = currentFillValue;

        // The threshold is 1 - 0.09 = 0.91. The fifth pickup (about 1.0) passes it and the fourth
        // (0.82) does not, which leaves half a step of slack for float rounding.
        if (currentFillValue > 1.0f-(valuePerPickUps/2))
        {
            bulletIcon.color = Color.yellow;
            fillBar.color = Color.yellow;
        }
    }
    IEnumerator DelayBeforeDialogue()
    {
        yield return new WaitForSeconds(1.0f);
        // The index is clamped, so every pickup past the fifth repeats the last clip.
        AudioManager.PlaySoundSingle(dialogueAudioFileNames[Mathf.Min(counter, dialogueAudioFileNames.Length - 1)]);
        counter++;
    }
}
