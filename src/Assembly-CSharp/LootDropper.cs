/*
 * A damageable that may spawn one pickup when it dies, chosen by a weighted roulette over
 * lootChances; lootIDs and lootChances are parallel arrays. Bullets damage it, and a
 * GarbageCollector trigger returns it to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class LootDropper : Damageable
{
    [SerializeField] private PoolManager.PooledObject[] lootIDs;
    [SerializeField] private int[]                      lootChances;
    [SerializeField] private float                      emptyChance = 0.5f;

    private int[] lootIndices;
    private int sumOfChances;

    protected override void Initialize()
    {
        base.Initialize();

        // Builds each entry's start offset as a running sum: chances {3, 5, 2} give offsets {0, 3,
        // 8} and sumOfChances 10. At least one entry is required.
        lootIndices = new int[lootChances.Length];
        lootIndices[0] = 0;

        sumOfChances = lootChances[0];

        for (int i = 1; i < lootChances.Length; i++)
        {
            lootIndices[i] = lootIndices[i - 1] + lootChances[i - 1];
            sumOfChances += lootChances[i];
        }
    }

    private void Start()
    {
        OnDamagebaleDied += DropLoot;
    }

    void DropLoot()
    {
        // A drop happens with a probability of about 1 - emptyChance.
        if(Random.Range(0f, 1f) > emptyChance)
        {
            int lootIndex = Roullet();

            ObjectPool pool = PoolManager.Instance.GetPool(lootIDs[lootIndex]);
            GameObject go = pool.GetInstance(_transform.position, Quaternion.identity);
            go.GetComponent<PickupBase>().Reset();
        }

    }

    private int Roullet()
    {
        // The integer overload excludes the maximum, so a sum of 10 yields 0 to 9. Scanning from
        // the last offset, 7 falls in index 1 (3 to 7) and 9 in index 2.
        var randNum = Random.Range(0, sumOfChances);


        for (var i = lootIndices.Length - 1; i >= 0; i--)
        {
            if (randNum >= lootIndices[i])
            {
                return i;
            }
        }
        throw new KeyNotFoundException();
    }

	void OnTriggerEnter2D (Collider2D other)
    {
        BulletBase bullet = other.GetComponentInParent<BulletBase>();
        if (bullet)
        {
            AudioManager.PlaySound("MetalHit");

            int damage = bullet.Damage;
            TakeDamage(damage);

            bullet.Hit();
        }
        else if (other.tag == "GarbageCollector")
        {
            PoolObject.Free(gameObject);
        }
    }
}
