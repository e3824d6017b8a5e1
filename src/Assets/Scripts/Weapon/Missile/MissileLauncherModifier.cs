/*
 * Weapon modifier for missile launchers. It saves the launcher's stats the first time, applies the
 * base weapon overrides, then overrides forward force, lateral force, top speed and target type.
 * Negative numbers and Default leave a value unchanged.
 */
using UnityEngine;

public class MissileLauncherModifier : WeaponModifier
{
    public float forwardForce = -1.0f;
    public float lateralForce = -1.0f;
    public float maximumSpeed = -1.0f;

    public Enums.EnemyTargetType targetType = Enums.EnemyTargetType.Default;

    public override void Modify(Weapon weapon)
    {
        MissileLauncher launcher = weapon as MissileLauncher;
        
        // Non-launcher weapons are logged and skipped, including the base overrides.
        if (null == launcher)
        {
            Debug.Log("MissileLauncher not found. Aborting");
            return;
        }

        // The backup is taken before any change and only once, so it keeps the values from before
        // the first modification.
        if (null == launcher.statBackup)
        {
            launcher.statBackup = new MissileLauncherStatBackup(launcher);
        }

        base.Modify(weapon);

        if (forwardForce >= 0.0f)
        {
            launcher.forwardForce = forwardForce;
        }

        if (lateralForce >= 0.0f)
        {
            launcher.lateralForce = lateralForce;
        }

        if (maximumSpeed >= 0.0f)
        {
            launcher.maximumSpeed = maximumSpeed;
        }

        if (Enums.EnemyTargetType.Default != targetType)
        {
            launcher.targetType = targetType;
        }
    }
}
