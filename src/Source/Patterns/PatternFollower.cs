/*
 * Moves an object along a precomputed path. StartFollowing places it at node 0, aims it at the
 * first tangent, and each FixedUpdate then steps toward the current node at speed, moving on once
 * within proximityThreshold. Between nodes it slerps its heading between neighbouring tangents and
 * lerps a roll based on the force along its right axis, timed as elapsed time over the expected
 * travel time. At the last node it stops and, if doesDieInTheEnd is set, frees itself. Stop,
 * hooked to the enemy and escort events in Awake, eases speed toward zero instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PatternFollower : PoolObject
{
    public float speed = 10;
    public float rollSensitivity;
    public bool doesDieInTheEnd = true;

    private int nodeToFollow = 1; // first node on a local coordinates MUST be zero
    private List<Vector3> nodes;
    private List<Vector3> tangents;
    private List<Vector3> forces;
    private List<float> lengths;
    /// <summary>
    /// Distance in world units; it is compared squared below.
    /// </summary>
    private float proximityThreshold = 0.01f;

    private bool isFollowing = false;

    private float startTime;
    private float duration;
    private float lerpFactor;
    private float roll_old = 0;
    private float roll = 0;

    private Transform _transform;
    private EnemyBase enemy;
    private GameObject particles;

    private void Awake()
    {
        _transform = transform;

        ParticleSystem particleSystem = GetComponentInChildren<ParticleSystem>();
        if (null != particleSystem)
        {
            particles = particleSystem.gameObject;
        }

        enemy = GetComponent<EnemyBase>();
        if (enemy)
        {
            enemy.OnWeaponDestroyed += Stop;
        }

        EscortDamageable escort = GetComponent<EscortDamageable>();
        if (escort)
        {
            escort.OnEscortDied += Stop;
        }
    }

    private void FixedUpdate()
    {
        if (isFollowing)
        {
            // MoveTowards does not overshoot, so the node is reached exactly once it is within one
            // step.
            _transform.position = Vector3.MoveTowards(_transform.position, nodes[nodeToFollow], speed * Time.deltaTime);
            UpdateRollValues();

            if (Vector3.SqrMagnitude(_transform.position - nodes[nodeToFollow]) < proximityThreshold * proximityThreshold)
            {
                ++nodeToFollow;
                if (nodeToFollow == nodes.Count)
                {
                    isFollowing = false;

                    if (doesDieInTheEnd)
                    {
                        // Free and FreeGlow run only when the path has ended and doesDieInTheEnd
                        // is set.
                        this.Free();

                        if (enemy)
                        {
                            enemy.FreeGlow();
                        }
                    }
                }
                else
                {
                    startTime = Time.time;
                    // Expected time for the next leg. Example: a length of 0.5 at speed 10 gives
                    // 0.05 s, so lerpFactor passes 1 after about three fixed steps of 0.02 s. Lerp
                    // and Slerp clamp it at 1.
                    duration = lengths[nodeToFollow] / speed;
                    UpdateRollMemory();
                }
            }

            // Limited to interior nodes because LerpYaw reads tangents[nodeToFollow + 1].
            if (nodeToFollow >= 1 && nodeToFollow < nodes.Count - 1)
            {
                lerpFactor = (Time.time - startTime) / duration;
                LerpYaw();
                LerpRoll();
            }
        }
    }

    private void UpdateRollValues()
    {
        // Stops before the last node, since the forces list can be one entry shorter than nodes.
        if (nodeToFollow > nodes.Count - 2) return;
        float angleModifier = Vector3.Dot(_transform.right, forces[nodeToFollow]);
        // Example: a unit force along the object's right axis with rollSensitivity 30 gives a roll
        // of -30 degrees.
        roll = -angleModifier * rollSensitivity;
    }

    private void UpdateRollMemory()
    {
        // From the second node on, the roll reached so far becomes the start of the next
        // interpolation; otherwise it starts from zero.
        if (nodeToFollow > 1)
        {
            roll_old = roll; // Update the origin roll angle of the Lerp interpolation function
        }
        else
        {
            roll_old = 0;
        }
    }

    private void LerpYaw()
    {
        // Sets an absolute rotation with local up along the blended tangent. Because this resets
        // the rotation each step, the roll added afterwards does not accumulate.
        _transform.rotation = Quaternion.FromToRotation(Vector3.up, Vector3.Slerp(tangents[nodeToFollow], tangents[nodeToFollow + 1], lerpFactor));
        if (_transform.forward != Vector3.forward)
        {
            // If the forward axis is not world forward, a half turn about up is applied.
            _transform.Rotate(_transform.up, 180);
        }
    }

    private void LerpRoll()
    {
        float lerpRoll = Mathf.Lerp(roll_old, roll, lerpFactor);
        // Banks around the object's local up, which now lies along the path.
        _transform.Rotate(Vector3.up, lerpRoll);
    }

    /// <summary>
    /// The lists are stored by reference, not copied. The path needs at least two nodes, because
    /// lengths[1] is read.
    /// </summary>
    public void StartFollowing(List<Vector3> pattern, List<Vector3> tangents, List<Vector3> forces, List<float> lengths, float enemySpeed)
    {
        isFollowing = true;
        nodeToFollow = 1;
        speed = enemySpeed;

        nodes = pattern;
        this.lengths = lengths;
        this.tangents = tangents;
        this.forces = forces;

        _transform.position = nodes[0];
        _transform.rotation = Quaternion.FromToRotation(Vector3.up, tangents[0]);// initial yaw adjustment: point the ship to the first tangent

        duration = lengths[1] / speed;
        startTime = Time.time;

        EnableParticles();
    }

    public void Stop()
    {
        DisableParticles();
        StartCoroutine(ReduceSpeed());
    }

    /// <summary>
    /// Divides speed by 1.1 every 0.1 s of scaled time until it drops below 0.1, then sets it to 0.
    /// From speed 10 this takes 49 steps, about 4.9 s.
    /// </summary>
    private IEnumerator ReduceSpeed()
    {
        while (speed >= 0.1f)
        {
            speed /= 1.1f;
            yield return new WaitForSeconds(0.1f);
        }
        speed = 0;
    }

    private void EnableParticles()
    {
        if (null != particles)
        {
            particles.SetActive(true);
        }
    }

    private void DisableParticles()
    {
        if (null != particles)
        {
            particles.SetActive(false);
        }
    }
}
