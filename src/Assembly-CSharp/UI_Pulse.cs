/*
 * Pulses an Image's alpha. After delayBeforeStart it alternates between fading to minValue over
 * FadeOutTime and back to maxValue over FadeInTime. Update switches direction when each phase's
 * time runs out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UI_Pulse : MonoBehaviour {

    private Image img;

    public float FadeInTime = 1;
    public float FadeOutTime = 4;

    public float delayBeforeStart;

    public float minValue;
    public float maxValue = 1;

    /// <summary>
    /// The large start time keeps Update from switching until the Delay coroutine's first
    /// SetParameters sets a real time.
    /// </summary>
    private float nextTime = 1000;
    private float fadeTo = 1;
    private bool isUp = true;

	// Use this for initialization
	void Awake () {
        img = GetComponent<Image>();

        StartCoroutine(Delay(delayBeforeStart));
	}
	
	// Update is called once per frame
	void Update () {
        if (Time.time > nextTime)
            SetParameters();
    }

    private void SetParameters()
    {
        if (isUp)
        {
            fadeTo = minValue;
            nextTime = Time.time + FadeOutTime;
        }   
        else
        {
            fadeTo = maxValue;
            nextTime = Time.time + FadeInTime;
        }

        isUp = !isUp;

        // Tests the flag after it is flipped, so each fade's duration matches the wait set above.
        if (isUp)
            img.CrossFadeAlpha(fadeTo, FadeInTime, true);
        else
            img.CrossFadeAlpha(fadeTo, FadeOutTime, true);
    }

    IEnumerator Delay(float delay)
    {
        yield return new WaitForSeconds(delay);

        SetParameters();
    }
}
