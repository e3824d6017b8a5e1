/*
 * Spawner that creates spawneePrefab as a child of itself and sets hp and stars through
 * SetSpawnParams. When the spawn has an EnemyBase, it also applies this object's ISpawnModifier
 * components and enlists the enemy in EnemyRegistry.
 */
using UnityEngine;

public class Spawner : SpawnerBase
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
        // Parenting makes the spawn move with the spawner.
        spawn.transform.parent = _transform;
        
        EnemyBase spawnBase = spawn.GetComponentInChildren<EnemyBase>();
        SetSpawnParams(spawn, spawnBase);

        if (spawnBase)
        {
            spawnBase.ApplyModifiers(spawnModifiers);
            EnemyRegistry.Instance.Enlist(spawnBase.transform);
        }

        return spawn;
    }
}
