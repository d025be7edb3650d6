/*
 * Counts down, once a second, to the midnight after a date saved in PlayerPrefs under keyName,
 * showing hh:mm:ss on an optional Text, raising OnTick each second and OnComplete once the
 * remaining seconds reach zero. On enable the start date is stored if absent, and a companion key
 * (keyName plus "f") records whether resetTimer has run; until it has, firstFinished makes the
 * timer count as already done. resetTimer saves now as the date, sets that flag and restarts the
 * loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class daysTimer : MonoBehaviour
{
    public string keyName;
    public Text timerText;
    public int currSecs;
    private string time;
    public string completeText;
    public bool firstFinished;
    public UnityEvent OnTick;
    public UnityEvent OnComplete;

    private bool firstUpdated = true;

    private void OnEnable()
    {
        if (!PlayerPrefs.HasKey(keyName))
        {
            PlayerPrefs.SetString(keyName, DateTime.Now.ToString());
        }

        if (PlayerPrefs.GetInt(keyName+"f", 0) == 0)
        {
            firstUpdated = false;
        }

        StartCoroutine("counter");
    }

    IEnumerator counter()
    {
        while (true)
        {
            OnTick.Invoke();
            updateTimer();
            yield return new WaitForSeconds(1);
        }
    }

    public TimeSpan timeTillMidnight(int plusHours = 0)
    {
        // Falls back to now when nothing is saved; the target is the next midnight plus plusHours,
        // so a date saved at 22:00 leaves about two hours.
        DateTime savedDT = DateTime.Parse(PlayerPrefs.GetString(keyName, DateTime.Now.ToString()));
        DateTime midnight = savedDT.AddDays(1).Date;

        midnight = midnight.AddHours(plusHours);

        return midnight - DateTime.Now;
    }

    public int daysGone()
    {
        DateTime savedDT = DateTime.Parse(PlayerPrefs.GetString(keyName, DateTime.Now.ToString()));
        DateTime midnight = savedDT.AddDays(1).Date;

        // Whole days since that midnight; during the saved day itself this floors to -1.
        return (int)Math.Floor((DateTime.Now - midnight).TotalDays);
    }

    void updateTimer()
    {
        TimeSpan dt;

        if (!firstUpdated)
        {
            if (firstFinished)
            {
                dt = TimeSpan.Zero;
            }
            else
            {
                dt = timeTillMidnight();
            }
        }
        else
        {
            dt = timeTillMidnight();
        }

        currSecs = (int)dt.TotalSeconds;

        if (complete() == false || completeText == string.Empty)
        {
            // Hours, Minutes and Seconds drop whole days, so spans over a day show only their
            // remainder.
            time = string.Format("{0:00}:{1:00}:{2:00}", dt.Hours, dt.Minutes, dt.Seconds);
        }
        else
        {
            time = completeText;
        }

        if (timerText != null)
        {
            timerText.text = time;
        }

        if (complete())
        {
            OnTick.Invoke();
            OnComplete.Invoke();
            StopCoroutine("counter");
        }
    }

    public bool complete()
    {
        return currSecs <= 0;
    }

    public void resetTimer()
    {
        PlayerPrefs.SetString(keyName, DateTime.Now.ToString());
        PlayerPrefs.SetInt(keyName+"f", 1);
        firstUpdated = true;
        updateTimer();
        StartCoroutine("counter");
    }
}
