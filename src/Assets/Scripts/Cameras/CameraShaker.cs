using UnityEngine;

public class CameraShaker : MonoBehaviour
{
    public enum ShakeLevel
    {
        NoShake = 0,
        Light,
        Medium,
        Heavy,
    }

    public float duration = 0.3f;
    public float amplitude = 0.1f; // shake size per level

    private static CameraShaker instance = null;

    Transform _transform;
    Vector3 offset = Vector3.zero;
    float strength;
    float shakeEndTime;

    void Awake()
    {
        instance = this;
        _transform = transform;
        enabled = false;
    }

    public static void Shake(float level)
    {
        if (null == instance)
        {
            return;
        }

        instance.strength = level * instance.amplitude;
        instance.shakeEndTime = Time.time + instance.duration;
        instance.enabled = true;
    }

    // the camera may be moved meanwhile, so the shake is an offset
    // that is taken off again every frame
    void Update()
    {
        _transform.position -= offset;

        if (Time.time >= shakeEndTime)
        {
            offset = Vector3.zero;
            enabled = false;
            return;
        }

        offset = strength * (Vector3)Random.insideUnitCircle;
        _transform.position += offset;
    }
}
