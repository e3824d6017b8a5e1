/*
 * Keeps a scene-wide list of enemy transforms that spawners add with Enlist and remove with
 * Discharge. GetTarget returns the first entry that is still active, and drops dead or inactive
 * entries from the front of the list as it searches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyRegistry : MonoBehaviour
{
    private static EnemyRegistry instance;
    public int maxLength = 1;
    private List<Transform> objectList = new List<Transform>();

    public static EnemyRegistry Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        // The first registry to wake becomes the instance, and later ones do not replace it.
        if (null == instance) instance = this;
    }

    public void Enlist(Transform obj)
    {
        objectList.Add(obj);
    }

    public void Discharge(Transform obj)
    {
        objectList.Remove(obj);
    }

    public Transform GetTarget()
    {
        if (0 == objectList.Count) return null;
        Transform target = objectList[0];
        // The loop stops with one entry left, so index 0 stays valid. A last stale entry is kept
        // in the list, and the check below returns null for it.
        while ((null == target
            || !target.gameObject.activeInHierarchy)
            && objectList.Count > 1)
        {
            objectList.RemoveAt(0);
            target = objectList[0];
        }

        return null == target || !target.gameObject.activeInHierarchy ? null : target;
    }
}
