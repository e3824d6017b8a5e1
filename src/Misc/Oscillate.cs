/*
 * Moves the object sinusoidally around the position it had at Awake. Each axis is offset by
 * amplitude·sin(frequency·t + phase), with frequency in radians per second and phase in radians.
 */
using UnityEngine;

public class Oscillate : MonoBehaviour
{
    private Vector3 initialPosition;

    public Vector3 frequency;
    public Vector3 phase;
    public Vector3 amplitude;

    private void Awake()
    {
        initialPosition = transform.position;
    }

    private void Update()
    {
        // realtimeSinceStartup ignores timeScale, so the motion continues while the game is
        // paused.
        transform.position = initialPosition + new Vector3(
            amplitude.x * Mathf.Sin(frequency.x * Time.realtimeSinceStartup + phase.x),
            amplitude.y * Mathf.Sin(frequency.y * Time.realtimeSinceStartup + phase.y),
            amplitude.z * Mathf.Sin(frequency.z * Time.realtimeSinceStartup + phase.z));
    }
}
