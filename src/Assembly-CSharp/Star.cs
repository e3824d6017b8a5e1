/*
 * Adds one to StarManager.Stars and plays a sound when picked up.
 */
using UnityEngine;

public class Star : PickupBase {

    protected override void OnPickedUp(Player player)
    {       
        StarManager.Stars++;

        AudioManager.PlaySound("Star");

        base.OnPickedUp(player);
    }
}
