/*
 * Base for the guns. Awake runs the virtual Initialize, which disables the component, and Start
 * takes the bullet pool for bulletId. While activated, Update fires at most once per frame once
 * the shoot time has passed. Shoot spawns a pooled bullet at the barrel pose with this weapon's
 * damage and speed. Die blocks reactivation until Reset, and a player-death event stops firing.
 */
using UnityEngine;

public abstract class Weapon : MonoBehaviour
{
    public float startLag = 0f;

    public float shootInterval = 0.3f;
    /// <summary>
    /// Starts far in the future so nothing fires before Activate sets a real time.
    /// </summary>
    protected float nextShootTime = 10000f;
    public int damage = 10;
    [SerializeField]
    protected float bulletSpeed = 10f;

    [SerializeField]
    PoolManager.PooledObject bulletId = PoolManager.PooledObject.Bullet_Turret;
    protected ObjectPool bulletPool;

    protected BulletBase bullet;

    protected Transform transform_;

    protected Transform barrel;

    bool isAlive = true;

    PoolObject poolObject;
    bool isAcitivated = false;

    Collider2D collider_;

    [HideInInspector]
    public WeaponStatBackup statBackup;

    void Awake()
    {
        Initialize();
        poolObject = GetComponent<PoolObject>();
        collider_ = GetComponent<Collider2D>();
    }

    protected virtual void Start()
    {
        bulletPool = PoolManager.Instance.GetPool(bulletId);
    }

    protected virtual void Initialize()
    {
        transform_ = transform;
        enabled = false;
    }

    public virtual void Reset()
    {
        if (statBackup != null)
        {
            statBackup.Restore((Object)this);
        }

        isAlive = true;
        if ( isAcitivated )
        {
            isAcitivated = false;
        }
    }

    protected virtual void Update()
    {
        if (isAcitivated)
        {
            if (Time.time >= nextShootTime)
            {
                // The next time counts from this frame, so a late frame delays later shots; with
                // shootInterval 0.3, a shot at 5.02 sets the next one at 5.32.
                nextShootTime = Time.time + shootInterval;
                Shoot();
            }
        }
    }

    public void Activate()
    {
        if (isAlive && !isAcitivated)
        {
            isAcitivated = true;
            // The first shot waits startLag seconds: activation at 10 with startLag 1 fires at the
            // first frame at or after 11.
            nextShootTime = Time.time + startLag;
            enabled = true;
            if (collider_)
                collider_.enabled = true;

            PlayerDamageable.OnPlayerDied += PlayerDied;
        }
    }

    void PlayerDied()
    {
        isAcitivated = false;
        PlayerDamageable.OnPlayerDied -= PlayerDied;
    }

    public void Deactivate()
    {
        if (isAlive && isAcitivated)
        {
            nextShootTime = Time.time + 10000f;
            isAcitivated = false;
            enabled = false;
            PlayerDamageable.OnPlayerDied -= PlayerDied;
            if (collider_)
                collider_.enabled = false;
        }
    }

    void OnDestroy()
    {
        PlayerDamageable.OnPlayerDied -= PlayerDied;
    }

    public void Die()
    {
        Deactivate();
        isAlive = false;
    }
    
    public float BulletSpeed
    {
        get { return bulletSpeed; }
        set { bulletSpeed = value; }
    }


    public virtual BulletBase Shoot()
    {
        // Needs barrel set by a subclass Initialize and bulletPool from Start.
        bullet = bulletPool.GetInstance(barrel.position, barrel.rotation).GetComponent<BulletBase>();
        bullet.Reset();
        bullet.Damage = damage;
        bullet.speed = bulletSpeed;
        isAlive = true;
        return bullet;
    }
}
