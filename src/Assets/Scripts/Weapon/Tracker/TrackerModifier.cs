/*
 * Spawn modifier that finds the first Weapon under a spawn and the first TrackingEnemy under that
 * weapon. It saves the tracker's settings on first use and overrides any that are set here. It
 * then calls Initialize so the cosines and target are recomputed.
 */
using UnityEngine;

public class TrackerModifier : MonoBehaviour, ISpawnModifier
{
    public TrackingEnemy.Mode   mode = TrackingEnemy.Mode.Default;
    public Enums.EnemyTargetType targetType = Enums.EnemyTargetType.Default;

    public float          rotation       = -1.0f;
    public float          trackingSpeed  = -1.0f;
    public float          angularRange   = -1.0f;

    public void Modify(GameObject spawn)
    {
        Weapon weapon = spawn.GetComponentInChildren<Weapon>();

        if (weapon)
        {
            TrackingEnemy tracker = weapon.gameObject.GetComponentInChildren<TrackingEnemy>();

            // A TrackingEnemy must exist under the weapon; tracker is used without a null check.
            if (null == tracker.statBackup)
            {
                tracker.statBackup = new TrackerStatBackup(tracker);
            }

            if (TrackingEnemy.Mode.Default != mode)
            {
                tracker.mode = mode;
            }

            if (Enums.EnemyTargetType.Default != targetType)
            {
                tracker.targetType = targetType;
            }

            // Negative values mean unset, so a rotation below zero cannot be applied through this
            // modifier.
            if (rotation >= 0.0f)
            {
                tracker.rotation = rotation;
            }

            if (trackingSpeed >= 0.0f)
            {
                tracker.trackingSpeed = trackingSpeed;
            }

            if (angularRange >= 0.0f)
            {
                tracker.angularRange = angularRange;
            }

            // Required because the cosines and the target are derived only in Initialize.
            tracker.Initialize();
        }

        else
        {
            Debug.LogError("DUDE!");
        }
    }
}
