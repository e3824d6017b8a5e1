/*
 * Drives the Animator on a blood overlay from player damage. Each OnDamageTaken call fires
 * GotDamage and sets Health to the hp ratio. OnDestroy unsubscribes so the static event keeps no
 * destroyed listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetOpacity : MonoBehaviour
{
    Animator myAnim;
    Image bloodOverlay;

    void Awake()
    {
        PlayerDamageable.OnDamageTaken += UpdateOpacity;

        bloodOverlay = GetComponent<Image>();
        myAnim = GetComponent<Animator>();
    }

    void UpdateOpacity(float hpRatio)
    {
        myAnim.SetTrigger("GotDamage");
        myAnim.SetFloat("Health", hpRatio);
    }

    void OnDestroy()
    {
        PlayerDamageable.OnDamageTaken -= UpdateOpacity;
    }
}
