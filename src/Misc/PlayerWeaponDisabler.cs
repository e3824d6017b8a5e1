/*
 * On the first contact from a Player-tagged collider, marks the player with PlayerHitStatus, turns
 * off its weapons and starts fire particles. It then raises OnPlayerDisabled, plays the jet engine
 * sound, queues a dialogue sound three seconds later and pushes CutSceneBegin to the
 * GameController.
 */
using System.Collections;
using UnityEngine;

public class PlayerWeaponDisabler : MonoBehaviour
{
    public static event GameEvent.Empty OnPlayerDisabled;

    private bool isPlayerHit = false;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!isPlayerHit && other.tag == "Player")
        {
            // The PlayerHitStatus marker blocks a second trigger from any disabler. isPlayerHit
            // only guards this one instance.
            if (other.GetComponent<PlayerHitStatus>()) return;
            other.gameObject.AddComponent<PlayerHitStatus>();
            Player player = other.GetComponentInChildren<Player>();
            player.DeactivateWeapons();
            player.PlayFireParticles();
            OnPlayerDisabled();

            // on hit
            AudioManager.PlayJetEngine();
            // The delay runs as a coroutine on this component, so disabling this object cancels
            // the dialogue sound.
            StartCoroutine(delayBeforeDialogue());
            isPlayerHit = true;
            GameController.Instance.PushEvent(GameEvent.EventNames.CutSceneBegin);
        }
    }

    private IEnumerator delayBeforeDialogue()
    {
        yield return new WaitForSeconds(3);
        AudioManager.PlaySoundSingle("DooranDialogue");
    }

    private void Awake()
    {
        isPlayerHit = false;
    }
}
