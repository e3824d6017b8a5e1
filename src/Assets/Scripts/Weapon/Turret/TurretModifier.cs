/*
 * Weapon modifier for turrets. It backs up turret stats on first use, applies the base weapon
 * overrides, then sets burst count and cool-off time when they are zero or more. Non-turret
 * weapons are logged and left unchanged.
 */
using UnityEngine;

public class TurretModifier : WeaponModifier
{
    public float coolOffTime = -1.0f;
    public int   burstCount  = -1;

    public override void Modify(Weapon weapon)
    {
        Turret turret = weapon as Turret;
        
        if (null == turret)
        {
            Debug.Log("Turret component not found. Aborting");
            return;
        }

        if (null == turret.statBackup)
        {
            turret.statBackup = new TurretStatBackup(turret);
        }

        base.Modify(weapon);

        if (burstCount >= 0)
        {
            turret.burstCount = burstCount;
        }

        if (coolOffTime >= 0.0f)
        {
            turret.coolOffTime = coolOffTime;
        }
    }
}
