/*
 * Counts itself as a bomb target with ObjectiveManager on Start and re-raises its Damageable's
 * death as the static OnSomeTargetBombed event, shared by all targets; OnDestroy unsubscribes.
 */
using UnityEngine;

public class BombTarget : MonoBehaviour
{
    public static event GameEvent.Empty OnSomeTargetBombed;

    Damageable damageable;

    void Awake()
    {
        damageable = GetComponent<Damageable>();
    }

    void Start()
    {
        ObjectiveManager.Instance.IncreaseBombTargetCount();
        damageable.OnDamagebaleDied += TargetBombed;
    }

    void OnDestroy()
    {
        damageable.OnDamagebaleDied -= TargetBombed;
    }

    void TargetBombed()
    {
        if (OnSomeTargetBombed != null)
        {
            OnSomeTargetBombed();
        }
    }
}
