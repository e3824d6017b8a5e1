/*
 * Spawns explosionDecal at this object's position when the static death event reports this object,
 * and unsubscribes on destroy so the static event keeps no handler for it.
 */
using UnityEngine;

public class DecalOnDeath : MonoBehaviour
{
    [SerializeField] GameObject explosionDecal;
    Transform _transform;

    void Awake()
    {
        Damageable.OnDamageableDied += CheckForDecal;
        _transform = gameObject.transform;
    }

    void CheckForDecal(GameObject go)
    {
        if (go == gameObject)
        {
            Instantiate(explosionDecal, _transform.position, Quaternion.identity);
        }
    }

    void OnDestroy()
    {
        Damageable.OnDamageableDied -= CheckForDecal;
    }
}
