/*
 * Like the pooled pattern spawner, but it instantiates spawnPrefab directly and sends it along the
 * sibling PatternDisplay's path. An EnemyBase found on it gets modifiers and is registered with
 * EnemyRegistry. OnEscortSpawned is raised after each spawn.
 */
using System;
using UnityEngine;

public class PatternSpawnerFromPrefab : SpawnerBase
{
    [SerializeField]
    private GameObject spawnPrefab;
    private PatternDisplay pattern;
	public float enemySpeed = 10;

	public event System.Action OnEscortSpawned;

    void Start()
    {
        pattern = GetComponent<PatternDisplay>();
    }

    private GameObject spawn;
    PatternFollower patternFollower;
    EnemyBase enemy;
    protected override GameObject Spawn()
    {
        base.Spawn();

        // Created at the spawner's position; StartFollowing then moves it to the first node.
        spawn = Instantiate(spawnPrefab, transform.position, Quaternion.identity);
        patternFollower = spawn.GetComponentInChildren<PatternFollower>();
        patternFollower.StartFollowing(pattern.Nodes(), pattern.Tangents(), pattern.Forces(), pattern.Lengths(), enemySpeed);

        enemy = spawn.GetComponentInChildren<EnemyBase>();

        SetSpawnParams(spawn, enemy);

        // The prefab may have no EnemyBase, in which case it just follows the path.
        if (enemy)
        {
            enemy.ApplyModifiers(spawnModifiers);
            EnemyRegistry.Instance.Enlist(enemy.transform);
        }

        if (OnEscortSpawned != null)
        {
            OnEscortSpawned();
        }

        return spawn;
    }
}
