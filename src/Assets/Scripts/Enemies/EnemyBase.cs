/*
 * Base for enemies built on Damageable. It takes bullet damage through triggers and switches its
 * collider and weapon on or off as it crosses the camera's boundary colliders. On death it raises
 * OnEnemyDied, drops pickups, leaves the registry and frees its weapon before the base Die runs.
 * Its weapon comes from a WeaponSlot, where the weapon may itself be an EnemyBase whose death
 * calls WeaponDestroyed here, or else from a Weapon on itself. Reset clears trails, reattaches a
 * pooled loot glow and raises OnReset.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class EnemyBase : Damageable
{
    /// <summary>
    /// Raised first in Die; EnemyBoss.SlaveDied and a parent enemy's WeaponDestroyed subscribe to
    /// it.
    /// </summary>
    public event System.Action<EnemyBase> OnEnemyDied;
    public event GameEvent.Empty OnWeaponDestroyed;
    public event GameEvent.Empty OnReset;

    public int collisionDamage = 40;

    [SerializeField] bool isMerciful;
    /// <summary>
    /// A merciful enemy drops health when the player's hp ratio is at or below this value; 0.25
    /// means a quarter of max hp.
    /// </summary>
    [SerializeField] float MercyThreshold = 0.25f;
    [SerializeField] PoolManager.PooledObject glowParticleId = PoolManager.PooledObject.None;
    
    public WeaponSlot weaponSlot;

    ObjectPool fireRatePickupPool;
    PlayerDamageable playerDamageable;

    /// <summary>
    /// Shared by all enemies: once it is true, DropHealth drops nothing for any enemy.
    /// </summary>
    static public bool Mercy = false;

    Weapon weapon;
    TrailRenderer[] trailRenderer;

    protected Collider2D _collider;

    PoolObject lootGlow;

    protected override void Initialize()
    {
        base.Initialize();

        _collider = gameObject.GetComponent<Collider2D>();
        trailRenderer = gameObject.GetComponentsInChildren<TrailRenderer>();
    }

    protected virtual void Start()
    {
        playerDamageable = PlayerDamageable.Instance;

        fireRatePickupPool = PoolManager.Instance.GetPool(PoolManager.PooledObject.Pickup_FireRate);
    }

    public void ApplyModifiers(ISpawnModifier[] modifiers)
    { 
        if (modifiers != null)
        {
            foreach (ISpawnModifier modifier in modifiers)
            {
                modifier.Modify(gameObject);
            }
        }
    }

    public void InitWeapon(int weaponMaxHp)
    {
        // Returns early while a weapon is held, so repeated calls neither reset it nor subscribe
        // twice; FreeWeapon clears the field so a later call works again.
        if (null != weapon)
        {
            return;
        }

        if (null != weaponSlot)
        {
            InitWeaponSlot(weaponMaxHp);
        }
        else
        {
            InitWeaponOnSelf();
        }
    }

    void InitWeaponSlot(int weaponMaxHp)
    {
        weaponSlot.Initialize();
        weapon = weaponSlot.GetWeapon();
        weapon.Reset();

        InitWeaponEnemy(weaponMaxHp);
    }

    void InitWeaponEnemy(int weaponMaxHp)
    {
        // A weapon that is also an enemy is set up in the same way in turn; a weapon hp of zero or
        // less keeps its own maxHp.
        var weaponEnemy = weapon.gameObject.GetComponent<EnemyBase>();
        if (weaponEnemy)
        {
            weaponEnemy.InitWeapon(weaponMaxHp);

            if (weaponMaxHp > 0)
            {
                weaponEnemy.maxHp = weaponMaxHp;
            }

            weaponEnemy.Reset();
            // Subscribed after Reset; the handler is removed by UnsubscribeFromWeaponEvents when
            // this enemy dies or is collected.
            weaponEnemy.OnEnemyDied += WeaponDestroyed;
        }
    }

    void InitWeaponOnSelf()
    {
        // turret
        if (GetComponent<Weapon>() != null)
        {
            weapon = GetComponent<Weapon>();
        }
    }

    void WeaponDestroyed(EnemyBase slave)
    {
        // Losing the weapon takes this enemy out of the registry even though it is still alive.
        EnemyRegistry.Instance.Discharge(_transform);

        if (OnWeaponDestroyed != null)
        {
            OnWeaponDestroyed();
        }

        SwapMeshAndMaterial();
        weapon.Die();
    }

    public override void Die()
    {
        if (OnEnemyDied != null)
        {
            // Raised before the cleanup below, so subscribers run while the weapon is still
            // attached.
            OnEnemyDied(this);
        }

        ClearTrails();

        DropLoot();
        DropHealth();

        EnemyRegistry.Instance.Discharge(transform);

        if (null != weapon)
        {
            weapon.Deactivate();
        }

        UnsubscribeFromWeaponEvents();

        FreeWeapon();

        base.Die();

        // Disabling the collider and the component after the base Die stops further trigger hits
        // and updates; OnEnable turns the collider back on when the object is reused.
        _collider.enabled = false;
        enabled = false;
    }

    void DropHealth()
    {
        if (!Mercy)
        {
            // Example: a player hp ratio of 0.2 with threshold 0.25 drops one health pickup and
            // sets Mercy, which blocks every later drop.
            if (isMerciful && playerDamageable.GetHpRatio() <= MercyThreshold)
            {
                var go = PoolManager.Instance.GetPool(PoolManager.PooledObject.Pickup_Health).GetInstance(_transform.position, Quaternion.identity);
                var pickup = go.GetComponent<PickupBase>();
                pickup.Reset();

                
                Mercy = true;
            }
        }
    }
    

    void DropLoot()
    {
        // The pool is fetched in Start; the glow is freed only when loot is actually dropped.
        if (dropsLoot && fireRatePickupPool != null)
        {
            var go = fireRatePickupPool.GetInstance(_transform.position, Quaternion.identity);
            var pickup = go.GetComponent<PickupBase>();
            pickup.Reset();

            FreeGlow();
        }
    }

    public void FreeGlow()
    {
        if (null != lootGlow)
        {
            lootGlow.Free();
            // Clearing the field makes a second call do nothing.
            lootGlow = null;
        }
    }

    void UnsubscribeFromWeaponEvents()
    {
        if (weapon)
        {
            EnemyBase weaponEnemy = weapon.gameObject.GetComponent<EnemyBase>();

            if (weaponEnemy)
            {
                weaponEnemy.OnEnemyDied -= WeaponDestroyed;
            }
        }
    }

    void FreeWeapon()
    {
        // Looks the slot up again among the children, frees the pooled object under it, and clears
        // the field in every case.
        var weaponSlot = GetComponentInChildren<WeaponSlot>();
        if (null != weaponSlot)
        {
            var weapon = weaponSlot.GetComponentInChildren<PoolObject>();
            if (null != weapon)
            {
                weapon.Free();
            }
        }

        weapon = null;
    }

    protected virtual void OnTriggerEnter2D( Collider2D collider )
    {
        var bullet = collider.GetComponentInParent<BulletBase>();
        // Dead enemies ignore bullets; the bullet is told it hit only after damage is applied.
        if (!IsDead && null != bullet)
        {
            AudioManager.PlaySound("MetalHit");

            var damage = bullet.Damage;
            TakeDamage(damage);


            bullet.Hit(false);
        }
    }

    protected virtual void OnTriggerExit2D( Collider2D collider )
    {
        if (collider.tag == "TopCollider")
        {
            Activate();
        }
        else if (collider.tag == "BottomCollider")
        {
            // automatically leave from the bottom collider, if the enemy is moving up
            if (_transform.up.y < 0)
            {
                Deactivate(false);
            }
        }
        else if (collider.tag == "GarbageCollector")
        {
            // Unsubscribes and frees the weapon before the enemy itself goes back to the pool.
            UnsubscribeFromWeaponEvents();
            FreeWeapon();
            PoolObject.Free(gameObject);
        }
    }

    public void Activate()
    {
        _collider.enabled = true;
        if (null != weapon)
        {
            weapon.Activate();
        }
    }

    public void Deactivate(bool disableCollider = true)
    {
        // The registry discharge happens only when there is a weapon to deactivate.
        if (disableCollider)
        {
            _collider.enabled = false;
        }
        
        if (null != weapon)
        {
            weapon.Deactivate();
            EnemyRegistry.Instance.Discharge(_transform);
        }
    }

    void ClearTrails()
    {
        if (trailRenderer != null)
        {
            for (int i = 0; i < trailRenderer.Length; i++)
            {
                trailRenderer[i].Clear();
            }
        }
    }

    public override void Reset()
    {
        base.Reset();
        ClearTrails();
        HandleGlow();

        if (OnReset != null)
        {
            OnReset();
        }
    }

    void HandleGlow()
    {
        // Freeing the old glow first keeps repeated resets from stacking glows; parenting the new
        // one makes it follow the enemy.
        FreeGlow();

        if (dropsLoot)
        {
            var glowPool = PoolManager.Instance.GetPool(glowParticleId);
            var particleGo = glowPool.GetInstance(_transform.position, Quaternion.identity);
            lootGlow = particleGo.GetComponent<PoolObject>();
            particleGo.transform.parent = _transform;
        }
    }

    void OnEnable()
    {
        _collider.enabled = true;
    }

    public Transform GetTransform()
    {
        return _transform;
    }
}
