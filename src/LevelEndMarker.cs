/*
 * Trigger marker that sends BossInView when a collider tagged TopCollider enters it, and
 * BossOutOfView when one tagged BottomCollider enters it. Both events go through the
 * MessageDispatcher singleton.
 */
using Messaging;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class LevelEndMarker : MonoBehaviour
{
    private BoxCollider2D _collider;

    void Awake()
    {
        _collider = GetComponent<BoxCollider2D>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "TopCollider")
        {
            MessageDispatcher.Instance.DispatchEvent(GameEvent.EventNames.BossInView, -1f);
        }
        else if (other.tag == "BottomCollider")
        {
            MessageDispatcher.Instance.DispatchEvent(GameEvent.EventNames.BossOutOfView, -1f);
        }
    }
}
