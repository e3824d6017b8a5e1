/*
 * Shows escort health. When the pattern spawner reports an escort, this finds the object tagged
 * Escort and subscribes to its damage event, then plays an animation and updates a fill bar on
 * each hit.
 */
using UnityEngine;
using UnityEngine.UI;

public class EscortVisual : MonoBehaviour {

    [SerializeField]
    private PatternSpawnerFromPrefab patternSpawner;

    private EscortDamageable escortDamageable;
    private Animation myAnim;

    private Image fillBar;
    // Use this for initialization
    void Start()
    {
        fillBar = transform.GetChild(0).GetComponent<Image>();
        myAnim = GetComponent<Animation>();
    }

    void OnEnable()
    {
        patternSpawner.OnEscortSpawned += OnEscortSpawned;
    }

    void OnDisable()
    {
        patternSpawner.OnEscortSpawned -= OnEscortSpawned;
        // This is null until an escort has spawned, hence the check.
        if (escortDamageable)
        {
            escortDamageable.OnEscortGotDamage -= EscortGotDamage;
        }
    }

    void EscortGotDamage()
    {
        myAnim.Play();

        // The bar fills as health drops: an HP ratio of 0.75 gives a fill of 0.25.
        fillBar.fillAmount = 1.0f - escortDamageable.GetHpRatio();
    }

    void OnEscortSpawned()
    {
        escortDamageable = GameObject.FindWithTag("Escort").GetComponent<EscortDamageable>();
        escortDamageable.OnEscortGotDamage += EscortGotDamage;
    }
}
