/*
 * When this trigger meets a collider tagged TopCollider, spawns ejectParticle at the player's
 * position, plays two sounds and destroys this object.
 */
using UnityEngine;

public class Eject : MonoBehaviour
{
    public GameObject ejectParticle;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "TopCollider")
        {
            Instantiate(ejectParticle, PlayerSpawner.Instance.Player.transform.position, Quaternion.identity);
            AudioManager.PlaySound("Explosion");
            AudioManager.PlaySoundSingle("Missile2");
            Destroy(gameObject);
        }
    }
}
