using System.Collections;
using UnityEngine;

namespace ZENVINIA
{
    /// <summary>
    /// Waiting in coroutines that ignores Time.timeScale: yield return WaitForSecondsRealTime.Wait(1f).
    /// </summary>
    public static class WaitForSecondsRealTime
    {
        public static IEnumerator Wait(float seconds)
        {
            float end = Time.realtimeSinceStartup + seconds;
            while (Time.realtimeSinceStartup < end)
            {
                yield return null;
            }
        }
    }
}
