/*
 * Editor-created asset with the player's invincibility flags, health, shot timing and damage,
 * linking to missile launcher and magnet stat assets.
 */
using UnityEngine;

[CreateAssetMenu]
public class PlayerStats : ScriptableObject
{
    public bool isInvincible;
    public bool isKindaInvincible;

    public int maxHp = 100;
    public float shootInterval = 0.33f;
    public float maxShootInterval = 0.3f;
    public int damage = 10;

    public MissileLauncherStats missileLauncherStats;
    public MagnetStats magnetStats;
}
