/*
 * CallWithDelay runs an Action after a delay in seconds, using a coroutine started on the given
 * MonoBehaviour, and logs each step along the way.
 */
using System;
using System.Collections;
using UnityEngine;

public static class MonoBehaviourExtensions
{
    public static void CallWithDelay(this MonoBehaviour mono, Action method, float delay)
    {
        Debug.Log("Starting Delay of delay for method " + method + " For " + delay);
        // The coroutine belongs to mono, so deactivating or destroying its GameObject stops the
        // action from running.
        mono.StartCoroutine(CallWithDelayRoutine(method, delay));
    }

    private static IEnumerator CallWithDelayRoutine(Action method, float delay)
    {
        Debug.Log("Beiginning the pause");
        // WaitForSeconds uses scaled time, so Time.timeScale stretches or pauses the delay.
        yield return new WaitForSeconds(delay);
        Debug.Log("Pause done");
        method();
    }
}
