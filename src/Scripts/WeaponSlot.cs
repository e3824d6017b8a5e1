/*
 * Mount point that spawns a pooled weapon as its child and then configures it. Initialize must
 * come first: it takes an instance for poolID at the slot's pose and finds its Weapon and
 * EnemyBase. Modify then sets the enemy's HP and runs each ISpawnModifier attached to the slot on
 * the spawned weapon.
 */
using UnityEngine;

public class WeaponSlot : MonoBehaviour
{
    GameObject instance;
    Transform _transform;
    Weapon weapon;
    EnemyBase enemy;
    [SerializeField]
    ISpawnModifier[] modifiers;
    [SerializeField]
    PoolManager.PooledObject poolID = PoolManager.PooledObject.None;

    public int maxHp = 100;

    void Awake()
    {
        _transform = transform;
        // The components found here replace any serialized array.
        modifiers = GetComponents<ISpawnModifier>();
    }

    public void Initialize()
    {
        if (poolID != PoolManager.PooledObject.None)
        {
            instance = PoolManager.Instance.GetPool(poolID).GetInstance(_transform.position, _transform.rotation);
            instance.transform.parent = _transform;
            weapon = instance.GetComponent<Weapon>();
            enemy = weapon.GetComponent<EnemyBase>();
            if (enemy)
            {
                enemy.enabled = true;
            }
        }
    }

    public void Modify()
    {
        if (null != weapon)
        {
            if (null != enemy)
            {
                enemy.InitWeapon(maxHp);
            }

            if (modifiers != null)
            {
                foreach (ISpawnModifier m in modifiers)
                {
                    m.Modify(weapon.gameObject);
                }
            }
        } else
        {
            // Reached when poolID is None or Initialize has not run yet.
            Debug.LogError("NO WEAPON ON MODIFIER");
        }
    }

    public Weapon GetWeapon()
    {
        return weapon;
    }
}
