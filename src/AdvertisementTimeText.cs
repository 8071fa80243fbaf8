/*
 * Counts seconds from Start and shows them as a clock string in the Text on its object. A
 * coroutine refreshes the string and then adds one each second, and SetTime and AddTime change
 * the count directly. Each whole minute seen at a refresh sends a Game Time analytics event.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class AdvertisementTimeText : MonoBehaviour
{

    bool isRunning = false;
    int timeValue = 0;
    public bool showHour = true;
    public bool showMinute = true;
    public bool showSecond = true;

    void Start()
    {
        UpdateText();
        Run();
    }

    /// <summary>
    /// isRunning stops a second call from starting a second counting coroutine.
    /// </summary>
    public void Run()
    {
        if (!isRunning)
        {
            isRunning = true;
            StartCoroutine(UpdateClockText());
        }
    }

    IEnumerator UpdateClockText()
    {
        while (isRunning)
        {
            UpdateText();
            yield return new WaitForSeconds(1.0f);
            timeValue++;
        }
    }

    public void SetTime(int value)
    {
        if (value < 0)
        {
            value = 0;
        }
        timeValue = value;
        UpdateText();
    }

    /// <summary>
    /// Unlike SetTime, this has no clamp, so a negative value can take the count below zero.
    /// </summary>
    public void AddTime(int value)
    {
        timeValue += value;
        UpdateText();
    }

    void UpdateText()
    {
        TimeSpan timeSpan = TimeSpan.FromSeconds(timeValue);
        // Fires at 60, 120 and so on. SetTime(120) also fires it at once, and a count of 0 never
        // does.
        if (timeValue != 0 && (timeValue % 60) == 0)
        {
            Analytics.CustomEvent("Game Time", new Dictionary<string, object>() { { "Time", timeValue } });
        }
        string timeString;
        // The flags pick the layout. All three give HH:MM:SS, so 3725 s becomes 01:02:05; hours
        // and minutes give 01:02; anything else gives minutes and seconds, 02:05. TimeSpan.Hours
        // wraps at 24.
        if (showHour && showMinute && showSecond)
        {
            timeString = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        }
        else if (showHour && showMinute)
        {
            timeString = string.Format("{0:D2}:{1:D2}", timeSpan.Hours, timeSpan.Minutes);
        }
        else
        {
            timeString = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
        }
        GetComponent<Text>().text = timeString;
    }
}
