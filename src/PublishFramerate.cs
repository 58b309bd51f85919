/*
 * Publishes the rate implied by the last frame's unscaled delta as a rounded string once per
 * real-time second, so a 0.02 delta gives "50". Every fifth wait, it logs the unrounded rate, and
 * it reuses one cached realtime wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PublishFramerate : MonoBehaviour
{
    public UnityEvent<string> publishFramerate;
    WaitForSecondsRealtime oneSecondWait = new WaitForSecondsRealtime(1f);

    void Start()
    {
        StartCoroutine(publish());
    }

    IEnumerator publish()
    {
        int i = 0;
        while(true)
        {
            publishFramerate.Invoke(Mathf.RoundToInt(1f / Time.unscaledDeltaTime).ToString());
            yield return oneSecondWait;
            i++;
            if(i % 5 == 0)
            {
                AutarkisLogger.Log(new FrameRateLogEntry(1f / Time.unscaledDeltaTime));
                i = 0;
            }
        }
    }
}
