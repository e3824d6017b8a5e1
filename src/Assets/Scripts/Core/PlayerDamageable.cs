/*
 * Extends Damageable with the player's health rules and notifications. The first instance becomes
 * a static singleton that Player and PlayerSpawner set stats on. Trigger hits from enemy bullets
 * or colliding enemies go through a two-argument TakeDamage that also reports which pooled object
 * caused the hit. Damage, death and healing raise static events, and death also shakes the camera
 * and broadcasts PlayerDied.
 */
using UnityEngine;
using EasyMobile;
using System;
using Messaging;

/// <summary>
/// A damageable component that has additional behaviours for the player;
/// such as animations.
/// </summary>

public class PlayerDamageable : Damageable {

    private static PlayerDamageable instance = null;
    public static PlayerDamageable Instance { get { return instance; } private set { instance = value; } }
    public static event Action<float> OnDamageTaken;
    public static event Action<int, PoolManager.PooledObject> OnDamageReport;

    
    public static event GameEvent.Empty OnPlayerDied;

    protected override void Awake()
    {
        // Later instances leave the existing singleton in place.
        if (null == instance)
        {
            instance = this;
        }
        base.Awake();
        // A saved toggle value of 1 makes the player invincible; Initialize(PlayerStats) later
        // overwrites this flag with the asset's value.
        var isGodModeOn = PlayerPrefs.GetInt("GodBt_toggleState", 0);
        if ( isGodModeOn == 1)
        {
            Instance.isInvincible = true;
        }
    }

    public void Initialize(PlayerStats stats)
    {
        isInvincible = stats.isInvincible;
        SetMaxHP(stats.maxHp);
    }

    public void SetMaxHP(int maxHp)
    {
        this.maxHp = maxHp;
        // Resetting also refills health to the new maximum.
        hp = maxHp;
    }


 
    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "EnemyBullet")
        {
            // Damage comes from the bullet, which is then told it hit with false.
            var bullet = collider.GetComponentInParent<BulletBase>();
            int dmg = bullet.Damage;
            TakeDamage(dmg, bullet.poolID);
            bullet.Hit(false);
        }
        else if (collider.tag == "CollidingEnemy")
        {
            int dmg = collider.GetComponentInParent<EnemyBase>().collisionDamage;
            var escort = collider.gameObject.GetComponentInParent<PatternFollower>();
            // Stays None unless the enemy has a PatternFollower parent.
            var poolID = PoolManager.PooledObject.None;
            if (escort)
            {
                poolID = escort.poolID;
            }
            TakeDamage(dmg, poolID);
            // A colliding enemy always dies on contact after dealing its collision damage.
            collider.GetComponentInParent<EnemyBase>().Die();
            
        }
    }

    //Sadly there doesn't seem to be a way for attaching event arguments to unity events,
    //so I create a wrapper method.
    void TakeDamage(int amount, PoolManager.PooledObject id)
    {
        // Health changes first, so handlers of OnDamageReport see the updated ratio.
        TakeDamage(amount);
        if (OnDamageReport != null)
            OnDamageReport(amount, id);
    }


    public override void TakeDamage(int amount)
    {
        base.TakeDamage(amount);
        if (OnDamageTaken != null)
            OnDamageTaken(GetHpRatio());

    }

    public override void Die()
    {
        // Handlers run before base.Die, then the camera shakes and PlayerDied goes to dispatcher
        // subscribers.
        if (OnPlayerDied != null)
            OnPlayerDied();
        base.Die();
        CameraShaker.Shake((int)cameraShakeLevel);
        MessageDispatcher.Instance.DispatchEvent(GameEvent.EventNames.PlayerDied);
    }

    public void Heal(int amount)
    {
        // Capped at maxHp: with maxHp 100 and hp 90, healing 25 gives 100.
        hp = Mathf.Min(maxHp, hp + amount);
        UpdateHPVisual();
    }
}
