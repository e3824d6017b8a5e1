using UnityEngine;

public class BulletBase : PoolObject
{
    public int Damage;
    public float speed;

    protected Transform _transform;

    // false once the bullet went back to the pool, so it is freed only once
    bool isFlying;

    Camera _camera;

    protected virtual void Awake()
    {
        _transform = transform;
        _camera = Camera.main;
    }

    public virtual void Reset()
    {
        isFlying = true;
    }

    void FixedUpdate()
    {
        Move();

        // flew off the side of the screen (a missile that lost its target)
        float x = _camera.WorldToScreenPoint(_transform.position).x;
        if (x < -0.25f * Screen.width || x > 1.25f * Screen.width)
        {
            ReturnToPool();
        }
    }

    // deltaTime is the fixed step in FixedUpdate
    protected virtual void Move()
    {
        _transform.position += speed * Time.deltaTime * _transform.up;
    }

    public void Hit(bool showSpark = true)
    {
        if (!isFlying)
        {
            return;
        }

        if (showSpark)
        {
            PlayHitSpark();
        }

        ReturnToPool();
    }

    void PlayHitSpark()
    {
        ObjectPool pool = PoolManager.Instance.GetPool(PoolManager.PooledObject.VFX_Hit_Spark);

        if (pool != null)
        {
            GameObject spark = pool.GetInstance(_transform.position, Quaternion.identity);
            ParticleSystem sparkParticles = spark.GetComponent<ParticleSystem>();
            sparkParticles.Play();
            spark.GetComponent<PoolObject>().Free(sparkParticles.duration);
        }
    }

    void ReturnToPool()
    {
        if (isFlying)
        {
            isFlying = false;
            Free();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "GarbageCollector")
        {
            ReturnToPool();
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // left the screen through the top
        if (other.tag == "TopCollider" && _transform.position.y > other.transform.position.y)
        {
            ReturnToPool();
        }
    }
}
