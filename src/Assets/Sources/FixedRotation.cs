/*
 * Holds the object's world rotation each frame, either at the Euler angles set in the inspector or
 * by rotating it back by the inverse of its current rotation.
 */
using UnityEngine;

public class FixedRotation : MonoBehaviour
{
    Transform _transform;
    [SerializeField]
    bool useValue = false;
    [SerializeField]
    Vector3 eulerAngles = Vector3.zero;
    Quaternion rotation;

    void Awake()
    {
        _transform = transform;
        // The quaternion is built once, so eulerAngles changed after Awake have no effect.
        if (useValue) rotation = Quaternion.Euler(eulerAngles);
    }

    void Update()
    {
        if (useValue)
            _transform.rotation = rotation;
        else
            _transform.Rotate(Quaternion.Inverse(_transform.rotation).eulerAngles);
    }
}
