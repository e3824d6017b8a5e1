/*
 * Sets the attached Rigidbody2D's velocity to initialVel once, in Awake.
 */
using UnityEngine;

public class Mover : MonoBehaviour
{
    // for projectile calculations
    public Vector2 initialVel;

    void Awake()
    {
        GetComponent<Rigidbody2D>().velocity = initialVel;
    }
}
