/*
 * A ScriptableObject ability: RequestUse grants a use only when IsUnlocked is set and the cooldown
 * has run out, then spawns effectPrefab if set and returns true.
 */
using UnityEngine;

namespace CooldownSystem
{
    [CreateAssetMenu]
    public class Ability : ScriptableObject
    {
        public KeyCode KeyCode;
        public bool IsUnlocked;
        public float cooldown;
        public GameObject effectPrefab; // the effect put in the scene

        /// <summary>
        /// Starts at 0, so the first request after unlocking succeeds.
        /// </summary>
        float readyTime;

        public bool RequestUse()
        {
            if (!IsUnlocked || Time.time < readyTime)
            {
                return false;
            }

            if (null != effectPrefab)
            {
                Instantiate(effectPrefab);
            }

            readyTime = Time.time + cooldown;
            return true;
        }
    }
}
