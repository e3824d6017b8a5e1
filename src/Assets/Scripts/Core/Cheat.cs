/*
 * Loads the Prologue scene once exactly touchesRequaired fingers have been held stationary for
 * touchesLength seconds. Update runs CheckInput only while that many touches are down. CheckInput
 * sets a deadline on the first all-stationary frame and clears it when any touch is not
 * stationary. Update loads the scene once the deadline passes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Cheat : MonoBehaviour
{
    public int touchesRequaired = 3;
    public float touchesLength = 1.0f;

    bool goldenInput = false;
    float goldenTime;

    int counter;


    void Update ()
    {
        if (Input.touchCount == touchesRequaired)
        {
            CheckInput();
        }

        if (goldenInput && goldenTime <= Time.time)
        {
            GoldenAction();
        }
    }

    void CheckInput()
    {
        counter = 0;
        foreach (Touch t in Input.touches)
        {
            if (t.phase == TouchPhase.Stationary)
            {
                counter += 1;
            }

            else
            {
                goldenInput = false;
                break;
            }
        }

        // The !goldenInput check keeps the first deadline instead of pushing it back each frame.
        // With touchesLength 1 and fingers still at time 5, the scene loads at time 6.
        if (counter == touchesRequaired && !goldenInput)
        {
            goldenInput = true;
            goldenTime = Time.time + touchesLength;
        }
    }

    void GoldenAction()
    {
        SceneManager.LoadScene("Prologue");
    }
}
