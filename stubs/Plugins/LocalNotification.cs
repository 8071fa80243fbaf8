/*
 * Stand-in for the local notifications plugin: scheduling a notification on the device is
 * reported.
 */
using UnityEngine;

namespace NotificationSamples
{
    public static class LocalNotification
    {
        public enum NotificationExecuteMode { Inexact, Exact, ExactAndAllowWhileIdle }

        public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound,
            bool vibrate, bool lights, string bigIcon, NotificationExecuteMode executeMode)
        {
            Debug.Log("[notification] #" + id + " in " + delay + " s: " + title + " - " + message);
        }
    }
}
