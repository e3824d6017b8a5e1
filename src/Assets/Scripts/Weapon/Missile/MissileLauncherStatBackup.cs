/*
 * Saves and restores a MissileLauncher's forces, top speed and target type on top of the weapon
 * stats kept by WeaponStatBackup. The base constructor captures the weapon stats first, then this
 * constructor captures the launcher ones. The Object overloads run the base step first.
 */
using UnityEngine;

public class MissileLauncherStatBackup : WeaponStatBackup
{
    float              forwardForce;
    float              lateralForce;
    float              maximumSpeed;
    Enums.EnemyTargetType targetType;

    public MissileLauncherStatBackup(MissileLauncher launcher) : base(launcher)
    {
        Backup(launcher);
    }

    public void Backup(MissileLauncher launcher)
    {
        forwardForce = launcher.forwardForce;
        lateralForce = launcher.lateralForce;
        maximumSpeed = launcher.maximumSpeed;
        targetType   = launcher.targetType;
    }

    public void Restore(MissileLauncher launcher)
    {
        launcher.forwardForce = forwardForce;
        launcher.lateralForce = lateralForce;
        launcher.maximumSpeed = maximumSpeed;
        launcher.targetType   = targetType;
    }

    public override void Backup(Object obj)
    {
        base.Backup(obj);

        MissileLauncher launcher = obj as MissileLauncher;
        // The variable is typed MissileLauncher, so this call resolves to Backup(MissileLauncher)
        // rather than back into this override.
        Backup(launcher);
    }

    public override void Restore(Object obj)
    {
        base.Restore(obj);

        MissileLauncher launcher = obj as MissileLauncher;
        // A non-launcher is logged and left after its base weapon stats were already restored.
        if (null == launcher)
        {
            Debug.Log("MissileLauncher not found. Aborting");
            return;
        }
        
       Restore(launcher);
    }
}
