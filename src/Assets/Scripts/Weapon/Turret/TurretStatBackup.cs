/*
 * Adds a turret's cool-off time and burst count to the weapon stats kept by WeaponStatBackup. The
 * Object overloads run the base step first, then cast to Turret for the typed overload.
 */
using UnityEngine;

public class TurretStatBackup : WeaponStatBackup
{
    float              coolOffTime;
    int                burstCount;

    public TurretStatBackup(Turret turret): base(turret)
    {
        Backup(turret);
    }

    public void Backup(Turret turret)
    {
        coolOffTime  = turret.coolOffTime;
        burstCount   = turret.burstCount;
    }

    public void Restore(Turret turret)
    {
        turret.burstCount   = burstCount;
        turret.coolOffTime  = coolOffTime;
    }

    public override void Backup(Object obj)
    {
        base.Backup(obj);

        Turret turret = obj as Turret;
        // The typed variable picks Backup(Turret), not this override.
        Backup(turret);
    }

    public override void Restore(Object obj)
    {
        base.Restore(obj);

        Turret turret = obj as Turret;
        Restore(turret);
    }
}
