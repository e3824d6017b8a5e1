using UnityEngine;

public class Missile : BulletBase
{
    public Enums.EnemyTargetType targetType;
    public float forwardForce;
    public float lateralForce;
    public float maximumSpeed;
    public Transform target;

    Vector3 velocity;

    public override void Reset()
    {
        base.Reset();
        velocity = speed * _transform.up;
    }

    protected override void Move()
    {
        float deltaTime = Time.deltaTime;

        // push forward
        velocity += forwardForce * deltaTime * _transform.up;

        // target destroyed or back in its pool: fly straight on
        if (null != target && !target.gameObject.activeInHierarchy)
        {
            target = null;
        }

        if (null != target)
        {
            Vector3 pull = target.position - _transform.position;
            pull.z = 0f;
            pull.Normalize();

            // steer toward flying straight at the target at full speed; the steering
            // also brakes, so the missile closes in instead of circling its target
            velocity += Vector3.ClampMagnitude(maximumSpeed * pull - velocity, lateralForce * deltaTime);
        }

        velocity = Vector3.ClampMagnitude(velocity, maximumSpeed);
        _transform.position += deltaTime * velocity;

        // face the direction of flight
        if (velocity.sqrMagnitude > 0f)
        {
            _transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(-velocity.x, velocity.y) * Mathf.Rad2Deg);
        }
    }
}
