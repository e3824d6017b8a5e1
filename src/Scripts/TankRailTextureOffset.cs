/*
 * Scrolls the second material's main texture horizontally, and sets the speed to zero once the
 * boss-died event fires.
 */
using UnityEngine;

public class TankRailTextureOffset : MonoBehaviour {

    Material material;
    [SerializeField]
    float scrollSpeed = 0.7f;

    void Awake()
    {
        material = GetComponent<MeshRenderer>().materials[1];
        EnemyBoss.OnBossDied += Stop;

    }

    void Update()
    {
        // The offset is derived from elapsed time, not accumulated, so after Stop sets the speed
        // to 0 the offset reads 0.
        float offset = Time.time * -scrollSpeed;
        material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
    }

    void OnDestroy()
    {
        EnemyBoss.OnBossDied -= Stop;
    }

    void Stop()
    {
        scrollSpeed = 0f;
        EnemyBoss.OnBossDied -= Stop;
    }
}
