/*
 * Each physics step, turns this object in one of three modes: a fixed angle, a sweep back and
 * forth within angularRange of its starting direction, or turning toward the tagged target. With
 * an Interceptor on the same object, tracking aims at the predicted impact point instead. Awake
 * subscribes to the EnemyBase events: death disables the component, and reset re-enables it and
 * restores settings from statBackup, which TrackerModifier creates. Initialize finds the target
 * and turns degree settings into cosines, so it must run again after those settings change.
 */
using UnityEngine;

public class TrackingEnemy : MonoBehaviour, IResettable
{
    public Enums.EnemyTargetType    targetType = Enums.EnemyTargetType.Default;
    public float                    rotation;

    public float               angularRange;
    float                      trackThreshold;

    public Mode                mode = Mode.Tracking;

    Transform                  player           = null;

    public float               trackingSpeed    = 3.0f;
    Vector3                    initialDirection;

    [SerializeField]
    float                      trackAngle       = 0.81f;

    /// <summary>
    /// Either +1 or −1; Oscillate flips it each time the sweep passes the range edge.
    /// </summary>
    short                      direction        = 1;
    float                      directionSwitchTime;

    [HideInInspector]
    public TrackerStatBackup statBackup = null;
    
    public enum Mode
    {
        Fixed,
        Oscillating,
        Tracking,
        Default,
    }

    Transform _transform;
    float     rangeCosine;

    Interceptor interceptor;

    void Awake()
    {
        _transform       = transform;
        interceptor = GetComponent<Interceptor>();
        initialDirection = _transform.up;

        EnemyBase enemy = GetComponent<EnemyBase>();
        enemy.OnReset     += Reset;
        enemy.OnEnemyDied += Deactivate;
        Initialize();
    }

    void SetTarget()
    {
        // The enum value's name is used as the tag. If no object carries it, player becomes null
        // and Track keeps turning toward the last stored point.
        GameObject player = GameObject.FindWithTag(targetType.ToString());
        this.player = null != player ? player.transform : null;

        if (interceptor)
        {
            interceptor.SetTarget(this.player);
        }
    }

    void FixedUpdate()
    {
        switch (mode)
        {
            case Mode.Oscillating:
                Oscillate();
                break;

            case Mode.Tracking:
                Track();
                break;

            case Mode.Fixed:
                // Every step resets the rotation and applies rotation degrees about the forward
                // axis. This replaces the angle Initialize set about the back axis.
                _transform.rotation = Quaternion.identity;
                _transform.Rotate(Vector3.forward, rotation);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Does not call Initialize, so the cosines and the target stay as the last Initialize left
    /// them.
    /// </summary>
    public void Reset()
    {
        enabled = true;

        if (null != statBackup)
        {
            statBackup.Restore(this);
        }
    }

    void Deactivate(EnemyBase enemy)
    {
        enabled = false;
    }

    public void Initialize()
    {
        SetTarget();
        // For example, angularRange 30 gives about 0.866. Oscillate reverses once up is more than
        // 30 degrees from initialDirection.
        rangeCosine = Mathf.Cos(angularRange * Mathf.Deg2Rad);
        trackThreshold = Mathf.Cos(trackAngle * Mathf.Deg2Rad);

        if (Mode.Tracking == mode)
        {
            SetTarget();
        }

        else if (Mode.Fixed == mode)
        {
            _transform.rotation = Quaternion.identity;
            _transform.Rotate(Vector3.back, rotation + 90.0f);
        }

        else if (Mode.Oscillating == mode)
        {
            rangeCosine = Mathf.Cos(angularRange * Mathf.Deg2Rad);
        }
    }

    void Oscillate()
    {
        // Turns trackingSpeed degrees per second. The edge test runs after the step, so the sweep
        // can pass the edge by one step before reversing.
        _transform.RotateAround(_transform.position, Vector3.back, direction * trackingSpeed * Time.deltaTime);

        if (Vector3.Dot(_transform.up, initialDirection) < rangeCosine)
        {
            direction *= -1;
        }
    }

    /// <summary>
    /// Kept across steps, so the tracker still has an aim point when player is null. It is
    /// Vector3.zero if none was ever set.
    /// </summary>
    Vector3 target;
    void Track()
    {
        if (null != player)
        {
            if (interceptor && interceptor.Solve())
            {
                target = interceptor.GetPointOfImpact();
            }
            else
            {
                target = player.position;
                // z is zeroed so the aim direction stays in the 2D plane.
                target.z  = 0.0f;   
            }   
        }

        // The sign of this dot tells which side of the object's right axis the target lies on. A
        // positive angle about Vector3.back turns up toward right.
        float rotation = Vector3.Dot(_transform.right, (target - _transform.position).normalized);
        float signedDircetion = Mathf.Sign(rotation);

        _transform.RotateAround(_transform.position, Vector3.back, signedDircetion * trackingSpeed * Time.fixedDeltaTime);

        float newSignedDircetion = Mathf.Sign(Vector3.Dot(_transform.right, (target - _transform.position).normalized));        
        
        // A sign change means the step turned past the target direction. Undoing it keeps the aim
        // within one step of the target instead of flipping across it every step.
        if (newSignedDircetion != signedDircetion)
        {
            _transform.RotateAround(_transform.position, Vector3.back, -1 * signedDircetion * trackingSpeed * Time.fixedDeltaTime);   
        }
    }
}
