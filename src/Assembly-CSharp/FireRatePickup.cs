/*
 * On pickup, raises the static OnFireratePickedUp event for listeners and upgrades the player's
 * MainCannon by changeAmount. The base class then plays the animation and frees the pickup.
 */
using UnityEngine;

public class FireRatePickup : PickupBase {

    public static event GameEvent.Empty OnFireratePickedUp;

    public float changeAmount = 0.025f;
    
    protected override void OnPickedUp(Player player)
    {
        OnFireratePickedUp();

        MainCannon mainCannon = player.GetComponentInChildren<MainCannon>();
        mainCannon.Upgrade(changeAmount);

        base.OnPickedUp(player);
    }
}
