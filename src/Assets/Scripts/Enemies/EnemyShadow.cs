/*
 * Keeps this object at its Awake-time world offset from its parent every frame and keeps its local
 * rotation at identity.
 */
using UnityEngine;

public class EnemyShadow : MonoBehaviour
{
    Transform targetTransform;
    Transform _transform;
    Vector3 _offset;

    void Awake()
    {
        targetTransform = transform.parent;
        _transform = transform;
        _offset = _transform.position - targetTransform.position;
    }

    void Update()
    {
        _transform.localRotation = Quaternion.identity;
        _transform.position = targetTransform.position + _offset;
    }
}
