/*
 * Plays radar bips in bursts of three, 0.3 seconds apart, and repeats a burst every five seconds.
 */
using UnityEngine;

public class RadarBip : MonoBehaviour {

    private int currentBip;

    private float nextBip;
    private float nextInnerBip;

    private float delayBetweenBips = 5;

    private float bipInterval = 0.30f;
    private int bipCount = 3;


    void Start()
    {
        nextInnerBip = 0;
    }

    void Update()
    {
        if (nextBip < Time.time && nextInnerBip < Time.time)
        {
            AudioManager.PlaySoundSingle("RadarBip");

            nextInnerBip = Time.time + bipInterval;
            currentBip++;

            if (currentBip == bipCount)
            {
                // The next burst waits 5 - 0.6 = 4.4 seconds, so the first bips of consecutive
                // bursts are 0.6 + 4.4 = 5 seconds apart.
                nextInnerBip = nextBip = Time.time + delayBetweenBips - bipInterval * 2;
                currentBip = 0;
            }
        }
    }
}
