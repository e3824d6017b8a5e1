/*
 * On pickup, heals the touching player's PlayerDamageable by HP, clears the static EnemyBase.Mercy
 * flag and plays a sound. The base class then animates and frees the pickup.
 */
using UnityEngine;

public class HealthPickup : PickupBase {

    public int HP = 10;

    protected override void OnPickedUp(Player player)
    {
        PlayerDamageable playerDamageable = player.GetComponent<PlayerDamageable>();
        playerDamageable.Heal(HP);
        EnemyBase.Mercy = false;

        AudioManager.PlaySoundSingle("HealthPickup");

        base.OnPickedUp(player);
    }

}
