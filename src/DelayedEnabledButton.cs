/*
 * Keeps a blocker Image on for delay seconds after each enable, then turns it off, so the control
 * underneath cannot be pressed straight away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DelayedEnabledButton : MonoBehaviour
{
    [SerializeField]
    private Image blocker;
    [SerializeField]
    private float delay;

    private Coroutine delayCoroutine;

    private void OnEnable()
    {
        blocker.enabled = true;
        delayCoroutine = StartCoroutine(EnabledWithDelayCor());
    }

    /// <summary>
    /// Stops a pending delay so an earlier run cannot turn the blocker off after a later enable.
    /// </summary>
    private void OnDisable() 
    {
        if (delayCoroutine != null)
        {
            StopCoroutine(delayCoroutine);
            delayCoroutine = null;
        }
    }

    private IEnumerator EnabledWithDelayCor()
    {
        yield return new WaitForSeconds(delay);
        blocker.enabled = false;
        delayCoroutine = null;
    }
}
