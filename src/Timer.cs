/*
 * DelayedExecute creates the hidden Timer on its first call and starts one coroutine per action on
 * it. Each coroutine sums frame times until they reach the delay and then runs its action.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Runs actions after a delay on a hidden object kept across scene loads.
/// </summary>
public class Timer : MonoBehaviour
{
    private static Timer _instance;

    public static void DelayedExecute(Action action, float delay, bool ignoreTimeScale = false)
    {
        if (_instance == null)
        {
            GameObject go = new GameObject("Timer");
            DontDestroyOnLoad(go);
            _instance = go.AddComponent<Timer>();
        }

        _instance.StartCoroutine(ExecuteAfterDelay(action, delay, ignoreTimeScale));
    }

    private static IEnumerator ExecuteAfterDelay(Action action, float delay, bool ignoreTimeScale)
    {
        float elapsed = 0.0f;
        // A delay of 0 or less runs the action at once, before StartCoroutine returns; any other
        // delay waits at least one frame.
        while (elapsed < delay)
        {
            yield return null;
            // Scaled time stands still while timeScale is 0, so only timers that ignore the time
            // scale finish during a pause.
            elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        }

        action();
    }
}
