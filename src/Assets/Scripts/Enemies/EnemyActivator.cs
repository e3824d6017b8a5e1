/*
 * Trigger zone that calls Activate on the EnemyBase of any collider entering it. Colliders without
 * one are ignored.
 */
using UnityEngine;

public class EnemyActivator : MonoBehaviour
{
    Collider2D _collider;

    void Awake()
    {
        _collider = GetComponent<Collider2D>();
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        EnemyBase enemybase = collider.GetComponent<EnemyBase>();

        if (enemybase)
        {
            enemybase.Activate();
        }
    }
}
