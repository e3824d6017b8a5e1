/*
 * Shows a frame-rate readout in the attached Text. It averages the per-frame rates over each
 * updateInterval seconds and colours the result red below 10, yellow below 30 and black otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class FPS : MonoBehaviour
{
    Text txtFPS;
    float accum = 0;
    int frames = 0;
    float timeleft;
    public float updateInterval = 0.5f;
    #region Message
    void Awake()
    {
        txtFPS = GetComponent<Text>();
        timeleft = updateInterval;
    }
    void Update()
    {
        timeleft -= Time.deltaTime;
        // Each frame adds its own rate scaled by timeScale. For example, deltaTime 0.02 at
        // timeScale 1 adds 50, and at timeScale 0 it adds nothing.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            float fps = accum / frames;
            txtFPS.text = string.Format("{0:F2}", fps);
            if (fps < 10)
                txtFPS.color = Color.red;
            else
            {
                if (fps < 30)
                    txtFPS.color = Color.yellow;
                else
                    txtFPS.color = Color.black;
            }
            // Starts the next interval from a clean sum and frame count.
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
    #endregion
}
