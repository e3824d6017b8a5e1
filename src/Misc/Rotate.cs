/*
 * Spins the object about its local z axis at rotateSpeed degrees per second.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float rotateSpeed = -120f;

    private void FixedUpdate()
    {
        transform.Rotate(Vector3.forward, rotateSpeed * Time.deltaTime, Space.Self);
    }
}
