/*
 * Scene-wide registry of object pools keyed by the PooledObject enum. Awake publishes the
 * singleton and allocates storage. Initialize must then build an ObjectPool for each prefab slot
 * and map each prefab's poolID to its slot. Only after that do GetPool and GetPrefab resolve an
 * enum to a pool or a prefab. Slot 0's prefab is replaced from bulletPrefabs during
 * initialization.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class PoolManager : MonoBehaviour {
	
	/// <summary>
	/// Each group starts at a fixed base and counts up by one from there; None at 1000 marks an
	/// unset ID.
	/// </summary>
	public enum PooledObject {
        Bullet_Default,
        Bullet_Turret,
        Bullet_Missile,
        Bullet_Missile_Chopper,
        Bullet_Missile_SAM,
		Bullet_Act03_Boss,
        Bullet_Act03_Boss_CanonBullet,
        Bullet_Act03_Boss_SideCanonBullet,
        Bullet_Tank_Cannon,
        Bullet_Act05_Boss,
        Bullet_Act05_Boss_CanonBullet,
        Bullet_Act05_Boss_SideCanonBullet,
		Bullet_Prologue_Disabler,
        Bullet_Turret_Heavy,

        Pickup_Star = 100,
        Pickup_FireRate,
        Pickup_Health,

		Enemy_Plane_Mig_21 = 200,
		Enemy_Plane_Mig_23,
        Enemy_Plane_Mig_25,
        Enemy_Plane_Mirage,

        Enemy_Chopper_Mil_Mi_35 = 250,
        Enemy_Chopper_Apache,

        Enemy_Tank = 300,
        Enemy_APC,

        Enemy_Boat_Missile = 350,
        Enemy_Boat_Turret,
        Enemy_Boat_Turret_Heavy,


		VFX_Explosion_Air = 400,
		VFX_Explosion_Ground,
        VFX_Hit_Spark,
        VFX_Explosion_Massive,
        VFX_Explosion_Big_Massive,
        VFX_Explosion_MilMi,
        VFX_Explosion_Helicopter,
        VFX_Muzzle_Flash,
        VFX_Glow_Airplane,
        VFX_Glow_Helicopter,
        VFX_Explosion_Boss_Act03,

        Misc_Indicator_HP = 450,

		Weapon_Turret_Standard = 451,
		Weapon_SAM_Standard,
		Weapon_MissileLauncher_Chopper,
        Weapon_BossAct03_Turret,
        Weapon_BossAct03_Cannon,
        Weapon_Turret_Tank,
        Weapon_BossAct05_Cannon,
        Weapon_BossAct05_Cannon_Side,
        Weapon_Turret_Boss_Generic,
        Weapon_SAM_Boss_Generic,
        Weapon_Turret_Heavy,
        Weapon_Turret_Heavy_Prologue,
		None = 1000,
	}

    /// <summary>
    /// Candidates for slot 0. Initialize reads index 4 or the saved Cannon choice, so this array
    /// needs at least five entries and the saved value must fall inside it.
    /// </summary>
    public GameObject[] bulletPrefabs = new GameObject[5];

	private static PoolManager instance = null;
	public static PoolManager Instance { get { return instance; } }
	Dictionary<PooledObject, int> poolMap;

	/// <summary>
	/// prefabs, initialCounts and maxInstanceCounts are parallel arrays indexed by slot; the two
	/// count arrays must be at least as long as prefabs.
	/// </summary>
	public GameObject[] prefabs;
	public int[] initialCounts;
	public int[] maxInstanceCounts;
	
	ObjectPool[] pools;

	/// <summary>
	/// Gets a reference to the pool with the enum specified.
	/// </summary>
	/// <returns>The A reference to the pool with the specified enum.</returns>
	/// <param name="obj">Object.</param>
	public ObjectPool GetPool( PooledObject obj ) {
		if ( obj == PooledObject.None ) {
			Debug.Log("Prefab pool ID not set: " + obj.ToString() );
			return null;
		}
		
		try {
			// An enum with no entry in poolMap makes the dictionary lookup throw, and that is
			// turned into a logged error and a null result.
			return pools[poolIndex( obj )];
		}
		catch (KeyNotFoundException) {
			Debug.LogError("PoolManager::poolIndex : Key not found. Possibly because (a) you've placed a pooled object directly in the scene or (b) you've not added the pooled object's prefab in the pool manager");
			return null;
		}
	}
	
	/// <summary>
	/// Gets the prefab to the game object with the enum specified
	/// </summary>
	/// <returns>The prefab to the game object.</returns>
	/// <param name="obj">Object.</param>
	public GameObject GetPrefab( PooledObject obj ) {
		// Unlike GetPool this does not catch a missing key, so an unmapped enum throws here.
		return prefabs[poolIndex( obj )];
	}
	
	int poolIndex( PooledObject obj ) {	
		int index = -1;
		if ( obj != PooledObject.None ) {
			index = poolMap[obj];
			if ( index == -1 ) {
				Debug.LogError("Key " + obj.ToString() + " not found.");
			}
			return index;
		} else {
			Debug.LogError("Pool ID is None.");
			return -1;
		}
	}
	
	void Awake() {
		instance = this;
        // Only the array is allocated here; its entries stay null until Initialize fills them.
        pools = new ObjectPool[prefabs.Length];
        poolMap = new Dictionary<PooledObject, int>();
	}

    public void Initialize(bool statOrUpgrade)
    {
        for (int i = 0; i < prefabs.Length; ++i)
        {

            if (i == 0)
            {
                // With statOrUpgrade false, slot 0 uses bulletPrefabs[4]; otherwise it uses the
                // index saved under Cannon, defaulting to 0.
                if (!statOrUpgrade)
                {
                    prefabs[0] = bulletPrefabs[4];
                }
                else
                {
                    int cannon = PlayerPrefs.GetInt("Cannon", 0);
                    prefabs[0] = bulletPrefabs[cannon];
                }
            }

            // A zero maximum leaves the slot without a pool and without a map entry, so GetPool
            // for that prefab's ID logs an error and returns null.
            if (maxInstanceCounts[i] == 0) continue;
		    pools[i] = new ObjectPool(initialCounts[i], maxInstanceCounts[i], prefabs[i], transform);
			// The key comes from the first PoolObject in the prefab's hierarchy; two prefabs with
			// the same poolID leave the map pointing at the later slot.
			poolMap[prefabs[i].GetComponentInChildren<PoolObject>().poolID] = i;
        }
    }

}
