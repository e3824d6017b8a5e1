/*
 * Fires pooled missiles for either the player or an enemy. Initialize runs from the base Awake: it
 * decides the side from the parent's tag, locates the opposing target for enemy launchers and
 * builds a helper barrel transform. Each Shoot recomputes two slightly splayed downward rotations
 * and alternates between them. It hands the launcher's forces, speed, damage, layer and target to
 * each missile it spawns, and subclasses change how many missiles come out, and at which angles,
 * through the virtual hooks.
 */
using UnityEngine;

public class MissileLauncher : Weapon
{
    

    public Enums.EnemyTargetType targetType;
    public float forwardForce;
    public float lateralForce;
    public float maximumSpeed;

    [SerializeField]
    Transform firePlace;

    Transform target;

    int shootIndex = 0;
    /// <summary>
    /// One entry per alternating launch angle; subclasses may replace the array with a different
    /// length, and shootIndex wraps around whatever length it has.
    /// </summary>
    protected Quaternion[] rotations = new Quaternion[2];
    Vector3[] directions = new Vector3[2];

    int enemyBulletLayer;
    int playerBulletLayer;
    Transform player;

    Missile missile;

    bool isOnPlayer = true;
    protected override void Initialize()
    {
        base.Initialize();
        InitializeRotations();

        Transform pParent = gameObject.transform.parent;
        // A parent tagged Player marks a player launcher, whose targets come from EnemyRegistry at
        // shot time; any other parent, or none, makes an enemy launcher aimed at the object tagged
        // with the targetType name.
        if (null != pParent && pParent.tag == "Player")
        {
            isOnPlayer = true;
            target = null;
        } else
        {
            isOnPlayer = false;
            GameObject g = GameObject.FindGameObjectWithTag(targetType.ToString());
            if (null != g)
            {
                target = g.transform;
                // Both fields point at the same object; if nothing carries the tag they stay null.
                player = g.transform;
            }
        }

        enemyBulletLayer = LayerMask.NameToLayer("EnemyBullet");
        playerBulletLayer = LayerMask.NameToLayer("PlayerBullet");
        // A separate child transform serves as barrel so its pose can be rewritten every shot
        // without turning the launcher itself.
        barrel = new GameObject("MissileShootPlaceThing").transform;
        barrel.position = transform_.position;
        barrel.parent = transform_;
        if (null == firePlace)
        {
            firePlace = transform_;
        }
    }

    public void Initialize(int damage, float interval)
    {
        shootInterval = interval;
        this.damage = damage;
    }

    public void Initialize(MissileLauncherStats stats)
    {
        forwardForce = stats.ForwardForce;
        lateralForce = stats.LateralForce;
        maximumSpeed = stats.MaximumSpeed;
        shootInterval = stats.ShootInterval;
        startLag = stats.StartLag;
        damage = stats.Damage;
    }

    protected virtual void InitializeRotations()
    {
        // Both directions point down the launcher's local up axis, tilted by a tenth of its right
        // vector either way, which gives a small left-right spread.
        directions[0] = -transform_.up + 0.1f * transform_.right;
        directions[1] = -transform_.up - 0.1f * transform_.right;
        rotations[0] = Quaternion.FromToRotation(transform_.up, directions[0]);
        rotations[1] = Quaternion.FromToRotation(transform_.up, directions[1]);
    }

    public override BulletBase Shoot()
    {
        Transform tempTarget = EnemyRegistry.Instance.GetTarget();
        // A player launcher with no enemy to aim at fires nothing; an enemy launcher fires even
        // without a registry target.
        if (isOnPlayer && null == tempTarget)
        {
            return null;
        }

        // Rotations are rebuilt from the current orientation, so a launcher that has turned since
        // Awake fires along its present axis.
        InitializeRotations();
        barrel.position = firePlace.position;
        barrel.rotation = rotations[shootIndex];
        InstantiateMissiles(tempTarget);
        // With two rotations the index runs 0, 1, 0, 1.
        shootIndex = (shootIndex + 1) % rotations.Length;
        return bullet;
    }

    protected virtual void InstantiateMissiles(Transform tempTarget)
    {
        bullet = bulletPool.GetInstance(barrel.position, barrel.rotation).GetComponent<Missile>();
        InitSingleMissile(tempTarget);
    }

    protected void InitSingleMissile(Transform tempTarget)
    {
        missile = (Missile)bullet;
        missile.forwardForce = forwardForce;
        missile.lateralForce = lateralForce;
        missile.maximumSpeed = maximumSpeed;
        missile.Reset();
        // The target stored by Initialize is applied first, and the side-specific branch below
        // overrides it.
        missile.target = target;
        missile.Damage = damage;
        if (isOnPlayer)
        {
            missile.gameObject.layer = playerBulletLayer;
            if (null != tempTarget)
            {
               missile.target = tempTarget;
            }
        } else
        {
            missile.gameObject.layer = enemyBulletLayer;
            // Enemy missiles chase the tagged object found in Initialize.
            missile.target = player;
        }
        missile.targetType = targetType;
    }
}
