/*
 * Spawner that creates spawneePrefab at its own position, unparented, and pushes hp, weapon hp and
 * star count into the first EnemyBase found in it. base.Spawn runs first to schedule the next
 * spawn and count down.
 */
using UnityEngine;

public class BossSpawner : SpawnerBase
{
    public GameObject spawneePrefab;

    Transform _transform;
    protected override void Awake ()
    {
        base.Awake();
        _transform = transform;
    }
    
    protected override GameObject Spawn()
    {
        base.Spawn();

        GameObject spawn = Instantiate(spawneePrefab, _transform.position, spawneePrefab.transform.rotation);
        EnemyBase spawnBody = spawn.GetComponentInChildren<EnemyBase>();
        SetEnemyParams(spawnBody);

        return spawn;
    }
}
