/*
 * Takes an enemy from the pool chosen by prefabPoolID and starts it on the sibling
 * PatternDisplay's path at enemySpeed. It then enables and configures the enemy and registers it
 * with EnemyRegistry. When dropsLoot is set, one spawn index drawn in Start is marked to drop
 * loot.
 */
using UnityEngine;

public class PatternSpawner : SpawnerBase
{
    private PatternDisplay pattern;
    public PoolManager.PooledObject prefabPoolID = PoolManager.PooledObject.None;
	public float enemySpeed = 10;
    public bool dropsLoot = false;
    private int lootIndex = 0;

    void Start()
    {
        pattern = GetComponent<PatternDisplay>();
        SetLootIndices();
    }

    private GameObject spawn;
    PatternFollower patternFollower;
    EnemyBase enemy;
    protected override GameObject Spawn()
    {
        base.Spawn();

        spawn = GetInstance();
        patternFollower = spawn.GetComponentInChildren<PatternFollower>();
        // Every follower from this spawner shares the same path lists.
        patternFollower.StartFollowing(pattern.Nodes(), pattern.Tangents(), pattern.Forces(), pattern.Lengths(), enemySpeed);

        enemy = spawn.GetComponentInChildren<EnemyBase>();
        enemy.enabled = true;

        HandleLootDrop();

        SetSpawnParams(spawn, enemy);

        enemy.ApplyModifiers(spawnModifiers);

        EnemyRegistry.Instance.Enlist(enemy.transform);

        return spawn;
    }

    private void HandleLootDrop()
    {
        // Only the spawn whose spawnCount equals lootIndex drops loot.
        enemy.dropsLoot = (dropsLoot && (spawnCount == lootIndex));
    }

    private GameObject GetInstance()
    {
        ObjectPool pool = PoolManager.Instance.GetPool(prefabPoolID);
        // Places the instance on the first node, where the path starts.
        return pool.GetInstance(pattern.Nodes()[0], Quaternion.identity);
    }

    private void SetLootIndices()
    {
        if (dropsLoot)
        {
            // The integer Range excludes its maximum, so maxSpawnCount 8 gives an index from 0 to
            // 7.
            lootIndex = Random.Range(0, maxSpawnCount);
        }
    }
}
