/*
 * Stand-in for the AppsFlyer install-tracking SDK: an in-app event is reported with its values.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AppsFlyer
{
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Debug.Log("[tracking] " + eventName + " " + string.Join(", ", eventValues.Select(p => p.Key + "=" + p.Value)));
    }
}
