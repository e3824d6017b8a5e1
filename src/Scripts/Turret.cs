/*
 * Weapon that fires in bursts. Update counts shots and, after burstCount of them, pushes the next
 * shot back by coolOffTime before the base timing runs. Each shot spawns a pooled muzzle flash at
 * the FirePlace child and plays a sound.
 */
using UnityEngine;

public class Turret : Weapon
{
    Transform firePoint;
    int currentBurstShotCount = 0;

    float startTime = 0f;

    public float coolOffTime = 3f;
    public int burstCount = 15;

    [SerializeField]
    PoolManager.PooledObject flashID = PoolManager.PooledObject.VFX_Muzzle_Flash;

    protected override void Initialize()
    {
        base.Initialize();
        firePoint = transform_.FindChild("FirePlace");
        barrel = firePoint;
    }

    protected override void Update()
    {

        // With burstCount 15 and coolOffTime 3, the frame after the 15th shot sets nextShootTime
        // to now plus 3, replacing the interval the base set.
        if (burstCount == currentBurstShotCount)
        {
            nextShootTime = Time.time + coolOffTime;
            currentBurstShotCount = 0;
        }


            base.Update();

    }

    public override BulletBase Shoot()
    {
        currentBurstShotCount++;
        PlayMuzzleFlash();
        AudioManager.PlaySound("GroundMachineGun");
        return base.Shoot();
    }

    private void PlayMuzzleFlash()
    {
        ObjectPool pool = PoolManager.Instance.GetPool(flashID);
        if (pool != null)
        {
            GameObject flash = pool.GetInstance(firePoint.position, firePoint.rotation);
            ParticleSystem fParticle = flash.GetComponent<ParticleSystem>();
            PoolObject obj = flash.GetComponent<PoolObject>();
            // The flash goes back to its pool once its particle system's duration has passed.
            obj.Free(fParticle.duration);
        }
    }

    public void CreateAndAddModifier()
    {
        // Copies the current stats onto a new TurretModifier added to this object.
        TurretModifier modifier = gameObject.AddComponent<TurretModifier>();
        modifier.burstCount = burstCount;
        modifier.coolOffTime = coolOffTime;
        modifier.attackDamage = damage;
        modifier.bulletSpeed = bulletSpeed;
        modifier.shootInterval = shootInterval;
        modifier.startLag = startLag;
    }
}
