/*
 * Spawn modifier that writes inspector overrides into the first Weapon under a spawn. The −1
 * defaults mean leave a stat unchanged.
 */
using UnityEngine;

public class WeaponModifier : MonoBehaviour, ISpawnModifier
{
    public int   attackDamage  = -1;
    public float shootInterval = -1.0f;
    public float startLag      = -1.0f;
    public float bulletSpeed   = -1.0f;

    public virtual void Modify(GameObject spawn)
    {
        Weapon weapon = spawn.GetComponentInChildren<Weapon>();
        // Modify(Weapon) is virtual, so turret and missile modifiers run their own override from
        // this entry point.
        Modify(weapon);
    }

    public virtual void Modify(Weapon weapon)
    {
        // bulletSpeed must be above zero to apply, while the other values accept zero. For
        // example, attackDamage 0 sets damage to 0, but bulletSpeed 0 changes nothing.
        if (bulletSpeed > 0)
        {
            weapon.BulletSpeed = bulletSpeed;
        }

        if (attackDamage >= 0)
        {
            weapon.damage = attackDamage;
        }
        
        if (shootInterval >= 0.0f)
        {
            weapon.shootInterval = shootInterval;
        }
        
        if (startLag >= 0.0f)
        {
            weapon.startLag = startLag;
        }
    }
}
