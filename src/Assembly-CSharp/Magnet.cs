/*
 * Pulls registered pickup transforms toward this object each frame while they are within range, at
 * power units per second. The last Magnet to run Awake becomes the static instance. The static add
 * and delete calls do nothing when no instance exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Magnet : MonoBehaviour {

    private List<Transform> targets = new List<Transform>();

    /// <summary>
    /// Both stay zero until Initialize is called, so nothing is pulled before then.
    /// </summary>
    private float range;
    private float power;

    private Transform _transform;

    private static Magnet instance;

	void Awake ()
	{
	    instance = this;
        _transform = transform;
	}

    public void Initialize(float range, float power)
    {
        this.range = range;
        this.power = power;
    }

    public void Initialize(MagnetStats stats)
    {
        range = stats.range;
        power = stats.power;
    }

    public static void AddTarget(Transform obj)
    {
        if (null == obj)
        {
            Debug.Log("WTF!");
            return;
        }

	    if (instance)
	        instance.targets.Add(obj);
	}

    public static void DeleteTarget(Transform obj, float delay = 0)
    {
        if (instance)
	        instance.StartCoroutine(instance.RemoveDelayed(obj, delay));
	}

    /// <summary>
    /// Removal waits for the delay, so a collected pickup keeps following the magnet while its
    /// pickup animation plays.
    /// </summary>
    IEnumerator RemoveDelayed(Transform obj, float delay)
    {
        if (instance)
        {
            yield return new WaitForSeconds(delay);
            instance.targets.Remove(obj);
        }
    }

	// Update is called once per frame
	void Update () {

        for (int i = 0; i < targets.Count; i++)
        {
            // Compares squared distances to skip a square root; a range of 3 compares against 9.
            if (Vector3.SqrMagnitude(targets[i].position - _transform.position) < range * range)
                targets[i].position = Vector3.MoveTowards(targets[i].position, _transform.position, Time.deltaTime * power);
        }
	}
}
