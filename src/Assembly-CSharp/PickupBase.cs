/*
 * Base class for pooled pickups. Reset, called after an instance is taken from the pool, registers
 * it with Magnet and launches it in a random direction, slowing to a stop. Touching the Player
 * calls OnPickedUp, which subclasses extend before calling this base. The base plays the pickup
 * clip, then frees the object and removes it from Magnet after the clip's length.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class PickupBase : PoolObject, IResettable
{
    protected Transform _transform;
    protected Animation _animation;

    bool isMoving;
    float speed;
    Vector3 direction;

    public float initialSpeed = 5.0f;

    protected virtual void Awake()
    {
        _transform = transform;
        _animation = GetComponent<Animation>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
            OnPickedUp(other.gameObject.GetComponent<Player>());
        else if (other.tag == "GarbageCollector")
        {
            // Here the magnet entry is removed at once, with no delay.
            Magnet.DeleteTarget(_transform);
            Free();
        }
    }

    void FixedUpdate()
    {
        if (isMoving)
        {
            _transform.Translate(direction * speed * Time.fixedDeltaTime);

            // Speed drops by 0.1 each physics step, so the default of 5.0 stops after 50 steps.
            speed -= .1f;

            if (speed <= 0)
                isMoving = false;
        }
    }

    protected virtual void OnPickedUp(Player player)
    {
        _animation.Play();

        Free(_animation.clip.length);

        Magnet.DeleteTarget(_transform, _animation.clip.length);
    }

    public virtual void Reset()
    {
        _transform.localScale = Vector3.one;
        Magnet.AddTarget(_transform);

        direction = new Vector3(Random.Range(-2f, 2f),
                                    Random.Range(-2f, 2f), 0);
        isMoving = true;

        speed = initialSpeed;

        _animation.Play("PickupIdle");
    }
}
