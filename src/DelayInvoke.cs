/*
 * Runs an action after a delay from static code: the first call makes one helper object kept
 * across scene loads, and each call starts a waiting coroutine on it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class DelayInvoke : MonoBehaviour
{
    static DelayInvoke instance;
    public static void DelayDo(Action action, float delayTime, bool isRealTime = false)
    {
        if (instance == null)
        {
            instance = new GameObject("DelayInvokeHelper").AddComponent<DelayInvoke>();
            DontDestroyOnLoad(instance.gameObject);
        }
        instance.StartCoroutine(instance.StarDo(action, delayTime, isRealTime));
    }
    IEnumerator StarDo(Action action, float delayTime, bool isRealTime)
    {
        if (isRealTime)
        {
            // Realtime waiting ignores Time.timeScale, so the action still fires while timeScale
            // is 0.
            yield return new WaitForSecondsRealtime(delayTime);
        }
        else
        {
            yield return new WaitForSeconds(delayTime);
        }
        if (action != null) action();
    }
}
