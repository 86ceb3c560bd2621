/*
 * Counts down a number of seconds frame by frame in a coroutine. At zero it logs an expiry event,
 * disables itself and calls the end action once. Setup restarts the countdown and replaces any
 * running one, while Stop halts it without calling the end action.
 */
using SelbeDor;
using System;
using System.Collections;
using UnityEngine;

public class PremiumForVideoController : MonoBehaviour
{
    private float duration;
    private Action onEndAction;
    private Coroutine timer;
    
    public void Setup(float duration, Action OnEnd)
    {
        this.duration = duration;
        onEndAction = OnEnd;
        // Re-enabled here because it disables itself whenever a countdown ends.
        enabled = true;

        StopTimer();

        timer = StartCoroutine(TimerCor());
    }

    public void Stop()
    {
        StopTimer();
    }

    private IEnumerator TimerCor()
    {
        while (duration > 0)
        {
            yield return null;
            // Uses scaled frame time, so the countdown follows Time.timeScale.
            duration -= Time.deltaTime;
        }

        Premium.InGameplay.VideoExpired.LogEvent();

        enabled = false;
        onEndAction();
        onEndAction = null;
        timer = null;
    }

    private void StopTimer()
    {
        if (timer != null)
        {
            StopCoroutine(timer);
        }

        timer = null;
    }
}
