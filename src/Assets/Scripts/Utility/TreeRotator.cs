/*
 * Editor helper: ticking rotate gives the object one random z rotation the next time gizmos are
 * drawn, then clears the flag.
 */
using UnityEngine;

public class TreeRotator : MonoBehaviour
{
    public bool rotate;


    private void OnDrawGizmos()
    {
        if (rotate)
        {
            // The integer overload returns whole degrees from 0 to 359.
            transform.Rotate(new Vector3(0, 0, Random.Range(0, 360)));
            rotate = false;
        }
    }
}
