/*
 * Editor-created asset holding a missile launcher's damage, forces, top speed, shot interval and
 * start lag.
 */
using UnityEngine;

[CreateAssetMenu]
public class MissileLauncherStats : ScriptableObject
{
    public int Damage;
    public float ForwardForce;
    public float LateralForce;
    public float MaximumSpeed;
    public float ShootInterval;
    public float StartLag;
}
