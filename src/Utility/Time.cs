/*
 * A coroutine that only waits delay seconds of scaled time, for use inside other coroutines.
 */
using System.Collections;
using UnityEngine;

namespace Utility
{
    public static class Time
    {
        public static IEnumerator Delay(float delay)
        {
            yield return new WaitForSeconds(delay);
        }
    }

}
