/*
 * Heals the player on each PlayerDamageable.OnDamageReport while subscribed, and remembers every
 * reported pooled-object id in a set.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class DoubleJeopardy : MonoBehaviour
{
    private HashSet<PoolManager.PooledObject> damages;

    void Awake()
    {
        PlayerDamageable.OnDamageReport += Immunity;
        damages = new HashSet<PoolManager.PooledObject>();
    }

    public void Immunity(int amount, PoolManager.PooledObject id)
    {
        if (!damages.Contains(id))
        {
            damages.Add(id);
            // The first report for an id heals half the amount, using integer division (an amount
            // of 5 heals 2). Later reports for the same id heal the full amount.
            PlayerDamageable.Instance.Heal(amount / 2);
        }
        else
        {
            PlayerDamageable.Instance.Heal(amount);
        }
    }

    void OnDestroy()
    {
        PlayerDamageable.OnDamageReport -= Immunity;

    }
}
