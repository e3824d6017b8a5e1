/*
 * Single-angle MissileLauncher that fires along its own current rotation, re-read at every shot.
 */
using UnityEngine;

public class SAM : MissileLauncher {

    protected override void InitializeRotations()
    {
        rotations = new Quaternion[1];
        rotations[0] = transform.rotation;
    }

    public override BulletBase Shoot()
    {
        rotations[0] = transform.rotation;
        return base.Shoot();
    }
}
