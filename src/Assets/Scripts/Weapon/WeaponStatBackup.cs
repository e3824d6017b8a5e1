/*
 * Saves a Weapon's bullet speed, damage, shot interval and start lag so they can be written back
 * after modifiers change them. The constructor saves at once.
 */
using UnityEngine;

public class WeaponStatBackup : IBackupable
{
    float bulletSpeed;
    int   attackDamage;
    float shootInterval;
    float startLag;

    public WeaponStatBackup(Weapon weapon)
    {
        Backup(weapon);
    }

    public void Backup(Weapon weapon)
    {
        bulletSpeed   = weapon.BulletSpeed;
        attackDamage  = weapon.damage;
        shootInterval = weapon.shootInterval;
        startLag      = weapon.startLag;
    }

    public void Restore(Weapon weapon)
    {
        weapon.BulletSpeed   = bulletSpeed;
        weapon.damage        = attackDamage;
        weapon.shootInterval = shootInterval;
        weapon.startLag      = startLag;
    }

    /// <summary>
    /// Subclasses override the virtual Object overloads to add their own fields. The typed Weapon
    /// overloads are not virtual and cover only the base fields.
    /// </summary>
    public virtual void Backup(Object obj)
    {
        Weapon weapon = obj as Weapon;
        Backup(weapon);
    }

    public virtual void Restore(Object obj)
    {
        Weapon weapon = obj as Weapon;
        Restore(weapon);
    }
}
