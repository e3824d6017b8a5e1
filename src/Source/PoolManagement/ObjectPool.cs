/*
 * Recycles instances of one prefab. The constructor makes a parent object named after the prefab
 * under the pool manager and pre-creates initialCount inactive instances. GetInstance reuses an
 * instance from the stack, or creates one while the total stays under maxInstanceCount. Free
 * deactivates an instance and pushes it back. Idle instances sit inactive at a far-off position,
 * and each carries a PoolObject pointing back at this pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool
{
    public GameObject prefab;
    public int initialCount;
    public int maxInstanceCount;
    private Stack<GameObject> unusedInstances;
    /// <summary>
    /// The number handed out. activeCount plus the stack count is the number created so far.
    /// </summary>
    private int activeCount;
    private readonly Vector3 spawnPosition = new Vector3(-9999, -9999, -9999);

    private GameObject parent;
    private Transform transform;

    public ObjectPool(int initial, int maxInstance, GameObject prefab, Transform poolManager)
    {
        this.initialCount = initial;
        this.maxInstanceCount = maxInstance;
        this.prefab = prefab;

        this.parent = new GameObject("Pool_" + prefab.name);
        transform = parent.transform;
        transform.parent = poolManager;
        transform.position = spawnPosition;

        // The capacity is only a starting size for the stack.
        unusedInstances = new Stack<GameObject>(maxInstanceCount);
        for (int i = 0; i < initialCount; i++)
            unusedInstances.Push(CreateInstance(i, false));
    }

    public GameObject GetInstance(Vector3 position, Quaternion rotation)
    {
        GameObject instance;
        if (unusedInstances.Count > 0)
        {
            activeCount++;
            instance = unusedInstances.Pop();
        }
        else
        {
            // Example: with max 10, 3 active and none idle, an instance named prefab_3 is created.
            // At the limit the error is logged and null is returned.
            if (activeCount + unusedInstances.Count < maxInstanceCount)
            {
                instance = CreateInstance(activeCount + unusedInstances.Count, true);
                ++activeCount;
            }
            else
            {
                Debug.LogError("Too many instances of " + prefab.name);
                return null;
            }
        }
        instance.transform.position = position;
        instance.transform.rotation = rotation;
        instance.SetActive(true);
        instance.GetComponentInChildren<PoolObject>().Unfree();

        return instance;
    }

    public void Free(GameObject instance)
    {
        // Each instance handed out must be freed exactly once, since this decrements the count and
        // pushes without checking.
        activeCount--;
        instance.SetActive(false);
        instance.transform.position = spawnPosition;

        // Moves the instance back under the pool's parent in case a caller reparented it.
        instance.transform.parent = transform;
        unusedInstances.Push(instance);
    }

    private GameObject CreateInstance(int index, bool active = false)
    {
        GameObject instance = Object.Instantiate(prefab);
        // A PoolObject anywhere in the hierarchy is used; one is added to the root only if none
        // exists.
        PoolObject poolObject = instance.GetComponentInChildren<PoolObject>();
        if (null == poolObject)
        {
            poolObject = instance.AddComponent<PoolObject>();
        }

        poolObject.origin = this;

        instance.transform.position = spawnPosition;
        instance.SetActive(false);
        instance.transform.parent = parent.transform;
        instance.name = prefab.name + "_" + index;

        return instance;
    }
}
