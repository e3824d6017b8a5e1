/*
 * Base for spawners. Once a collider tagged TopCollider enters its trigger, it spawns
 * maxSpawnCount times, spawnInterval seconds apart, and then stops for good. Update calls the
 * overridable Spawn when due. Subclasses call base.Spawn first to schedule and count down, then
 * create the object and use SetSpawnParams or SetEnemyParams to push hp, weapon hp and star count
 * into it.
 */
using UnityEngine;

public abstract class SpawnerBase : MonoBehaviour
{
    [SerializeField]
    float spawnInterval = 3.0f;

    public int maxSpawnCount = 1;

    public int maxHp = 40;
    public int weaponMaxHp = 40;

    public int starCount = 3;
   
    protected int spawnCount;
    float nextSpawnTime;

    bool  isSpawning;
    bool isDone;
    
    protected ISpawnModifier[] spawnModifiers;

    protected BoxCollider2D _collider;

    protected virtual void Awake()
    {
        spawnModifiers = GetComponents<ISpawnModifier>();
        _collider = GetComponent<BoxCollider2D>();
    }

    void Update ()
    {
        if (isSpawning)
        {
            if (Time.time >= nextSpawnTime)
            {
                Spawn();
            }
        }
    }

    protected virtual GameObject Spawn()
    {
        nextSpawnTime = Time.time + spawnInterval;

        // With maxSpawnCount 3, spawns happen at 0, 3 and 6 seconds, leaving counts 2, 1 and 0,
        // and the third disables. A maxSpawnCount of zero or less never reaches 0 here, so
        // spawning never stops.
        if (0 == (--spawnCount))
        {
            Disable();
        }

        return null;
    }

    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "TopCollider")
        {
            Enable();
            // Removing the trigger collider means it fires only once, and isDone blocks any later
            // Enable.
            Destroy(_collider);
        }
    }

    protected void Enable()
    {
        if (!isSpawning && !isDone)
        {
            isSpawning    = true;
            // Setting the time to now makes the first spawn happen on the next Update.
            nextSpawnTime = Time.time;
            spawnCount    = maxSpawnCount;
        }
    }

    protected void Disable()
    {
        isSpawning = false;
        isDone     = true;
    }

    protected virtual void SetEnemyParams(EnemyBase enemy)
    {
        if (null != enemy)
        {
            enemy.maxHp     = maxHp;
            enemy.StarCount = starCount;
            enemy.InitWeapon(weaponMaxHp);
            // Reset runs after maxHp is set, so hp fills to the new maximum.
            enemy.Reset();
        }
    }
    protected void SetSpawnParams(GameObject spawn,  EnemyBase enemy)
    {
        if (enemy)
        {
            SetEnemyParams(enemy);
        }
        else
        {
            // Fallback for spawns without an EnemyBase: only hp is set, on a Damageable at the
            // spawn's root.
            Damageable damageable = spawn.GetComponent<Damageable>();

            if (damageable)
            {
                damageable.maxHp = maxHp;
                damageable.Reset();
            }
        }
    }
}
