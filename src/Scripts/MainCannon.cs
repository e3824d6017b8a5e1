/*
 * Player main gun built on Weapon. On Awake it moves under the parent of the Player's muzzle and
 * fires from that muzzle. On Start it takes the default bullet pool in place of its serialized
 * one. Each shot plays a sound before the base spawns the bullet, and Upgrade steps the interval
 * within the cap set by Initialize.
 */
using UnityEngine;

public class MainCannon : Weapon
{
    Transform muzzle;
    float minShootInterval;

    protected override void Initialize()
    {
        base.Initialize();
        muzzle = gameObject.GetComponentInParent<Player>().muzzle;
        transform_.position = muzzle.parent.position;
        transform_.parent = muzzle.parent;
        barrel = muzzle;
        barrel.rotation = Quaternion.identity;

    }

    protected override void Start()
    {
        bulletPool = PoolManager.Instance.GetPool(PoolManager.PooledObject.Bullet_Default);
    }

    public void Initialize(int damage, float interval, float maxInterval)
    {
        this.damage = damage;
        shootInterval = interval;
        minShootInterval = maxInterval;
    }

    public void Upgrade(float changeAmount)
    {
        // Adds the change, then caps the result at minShootInterval; for example 0.3 plus 0.1 with
        // a cap of 0.35 gives 0.35.
        shootInterval += changeAmount;
        shootInterval = Mathf.Min(shootInterval, minShootInterval);
    }

    public override BulletBase Shoot()
    {
        AudioManager.PlaySound("Bullet");
        base.Shoot();
        // Callers get null; the spawned bullet is kept only in the inherited bullet field.
        return null;
    }
}
