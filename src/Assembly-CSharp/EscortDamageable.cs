using System;
using UnityEngine;
using Messaging;
using Object = UnityEngine.Object;

/// <summary>
/// An instance of Damagable to be added to an escort
/// </summary>    
public class EscortDamageable : Damageable
{
    /// <summary>
    /// Occurs when an escort got damage.
    /// </summary>
    public event Action OnEscortGotDamage;

    /// <summary>
    /// Occurs when this Damageable dies.
    /// </summary>
    public event Action OnEscortDied;


    ///<summary>
    /// When the escort dies
    /// </summary>
    public override void Die()
    {
        // Base death handling runs first, then local listeners, then the global message.
        base.Die();

        if (OnEscortDied != null)
        {
            OnEscortDied();
        }
        MessageDispatcher.Instance.DispatchEvent(GameEvent.EventNames.EscortDied);
    }

    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        // Only enemy bullets hurt the escort. Other overlaps are ignored.
        if (collider.tag == "EnemyBullet")
        {
            BulletBase bullet = collider.GetComponentInParent<BulletBase>();

            // If ASM !
            if ((bullet is Missile) && ((Missile)bullet).targetType != Enums.EnemyTargetType.Escort)
                return;

            int damage = bullet.Damage;            
            TakeDamage(damage);

            bullet.Hit();
        }
    }

    /// <summary>
    /// The event is raised after base damage is applied, so listeners that read HP see the reduced
    /// value.
    /// </summary>
    public override void TakeDamage(int amount)
    {
        base.TakeDamage(amount);

        if (OnEscortGotDamage != null)
        {
            OnEscortGotDamage();
        }
    }
}
