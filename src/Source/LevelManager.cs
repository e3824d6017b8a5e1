/*
 * Collects the SpawnerBase components on its direct children, scales their hp and star counts by
 * the level modifiers, and totals how many spawns the level will produce. Start announces that
 * total through OnLevelBegin. An object named BossSpawner, if present, adds one for the boss plus
 * one for each WeaponSlot on the boss prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static event System.Action<int> OnLevelBegin;
    private List<SpawnerBase> spawners;
    private int totalSpawnCount = 0;
    public int hpModifier = 1;
    public int starModifier = 1;
    public int damageModifier = 1;

    /// <summary>
    /// Rebuilds the list on every call, so children added since Awake are included.
    /// </summary>
    public List<SpawnerBase> GetSpawners()
    {
        LoadSpawners();
        return spawners;
    }

    public void LoadSpawners()
    {
        spawners = new List<SpawnerBase>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            SpawnerBase spawner = transform.GetChild(i).GetComponent<SpawnerBase>();
            if (null != spawner)
            {
                spawners.Add(spawner);
            }
        }
    }

    private void Awake()
    {
        LoadSpawners();

        for (int i = 0; i < spawners.Count; ++i)
        {
            // The modifiers are applied once per Awake and multiply the values stored on each
            // spawner.
            spawners[i].maxHp *= hpModifier;
            spawners[i].starCount *= starModifier;
            // Example: spawners of 5 and 8 plus a boss with 3 weapon slots give 5 + 8 + 1 + 3 =
            // 17.
            totalSpawnCount += spawners[i].maxSpawnCount;
        }

        // Count BossPrefab totalSpawnCount by "1" instead
        GameObject bossSpawner = GameObject.Find("BossSpawner");
        if (null != bossSpawner)
        {
            totalSpawnCount += 1;
            GameObject bossPrefab = bossSpawner.GetComponent<BossSpawner>().spawneePrefab;
            WeaponSlot[] weaponSlots = bossPrefab.GetComponentsInChildren<WeaponSlot>();
            totalSpawnCount += weaponSlots.Length;
        }
    }

    private void Start()
    {
        // Raised in Start so the total is announced after this object's Awake has finished
        // counting.
        OnLevelBegin(totalSpawnCount);
    }
}
