/*
 * Schedules two local notifications at startup. They have the same title, text, color and icon but
 * ids 1 and 2 and different delay values.
 */
using NotificationSamples;
using UnityEngine;

public class NotificationTest : MonoBehaviour
{
    public NotificationTest()
    { }

    public void Start()
    {
        LocalNotification.SendNotification(1, 83700, "Fly me to the Sky!", "Do you believe you can Fly？", new Color32(0xff, 0x44, 0x44, 255), true, true, true, "notify_icon_small", LocalNotification.NotificationExecuteMode.Inexact);
        LocalNotification.SendNotification(2, 7200, "Fly me to the Sky!", "Do you believe you can Fly？", new Color32(0xff, 0x44, 0x44, 255), true, true, true, "notify_icon_small", LocalNotification.NotificationExecuteMode.Inexact);
    }
}
