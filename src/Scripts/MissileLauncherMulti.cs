/*
 * MissileLauncher variant that spawns one missile per extra fire place, at that transform's own
 * pose in place of the barrel angle; Shoot returns the last one spawned.
 */
using UnityEngine;

public class MissileLauncherMulti : MissileLauncher
{
    [SerializeField]
    Transform[] additionalFirePlaces;

    protected override void InstantiateMissiles(Transform tempTarget)
    {
        for (int i = 0; i < additionalFirePlaces.Length; ++i)
        {
            bullet = bulletPool.GetInstance(additionalFirePlaces[i].position, additionalFirePlaces[i].rotation).GetComponent<Missile>();
            InitSingleMissile(tempTarget);
        }
    }
}
