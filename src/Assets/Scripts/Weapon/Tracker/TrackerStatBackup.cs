/*
 * Saves and restores a TrackingEnemy's mode, target type, rotation, tracking speed and angular
 * range. The typed overloads copy the fields directly. The Object overloads expect a spawned
 * GameObject with an EnemyBase at its root, go through its weapon slot to the first TrackingEnemy
 * under the weapon, and log an error when the slot holds no weapon. TrackingEnemy.Reset passes
 * itself, so it uses the typed Restore.
 */
using UnityEngine;

public class TrackerStatBackup : IBackupable
{
    TrackingEnemy.Mode   mode;
    Enums.EnemyTargetType targetType;

    float              rotation;
    float              trackingSpeed;
    float              angularRange;
    
    public TrackerStatBackup(TrackingEnemy tracker)
    {
        Backup(tracker);
    }

    public void Backup(Object obj)
    {
        // obj must be a GameObject whose root carries an EnemyBase; spawn and enemy are used
        // unchecked.
        GameObject spawn = obj as GameObject;
        EnemyBase enemy = spawn.GetComponent<EnemyBase>();

        Weapon weapon = enemy.weaponSlot.GetWeapon();

        if (weapon)
        {
            TrackingEnemy tracker = weapon.gameObject.GetComponentInChildren<TrackingEnemy>();
            Backup(tracker);
        }
        else
        {
            Debug.LogError("DUDE!");
        }
    }

    public void Backup(TrackingEnemy tracker)
    {
        mode         = tracker.mode        ;
        targetType   = tracker.targetType  ;
        rotation     = tracker.rotation    ;
        trackingSpeed= tracker.trackingSpeed;
        angularRange = tracker.angularRange;
    }

    public void Restore(TrackingEnemy tracker)
    {
        tracker.mode = mode;
        tracker.targetType = targetType;
        tracker.rotation = rotation;
        tracker.trackingSpeed = trackingSpeed;
        tracker.angularRange = angularRange;
    }

    public void Restore(Object obj)
    {
        GameObject spawn = obj as GameObject;
        EnemyBase enemy = spawn.GetComponent<EnemyBase>();

        Weapon weapon = enemy.weaponSlot.GetWeapon();

        if (weapon)
        {
            TrackingEnemy tracker = weapon.gameObject.GetComponentInChildren<TrackingEnemy>();
            // Copies the same fields as Restore(TrackingEnemy).
            tracker.mode = mode;
            tracker.targetType = targetType;
            tracker.rotation = rotation;
            tracker.trackingSpeed = trackingSpeed;
            tracker.angularRange = angularRange;
        }
        else
        {
            Debug.LogError("DUDE!");
        }
    }
}
