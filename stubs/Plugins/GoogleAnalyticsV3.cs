/*
 * Stand-in for the Google Analytics V3 plugin: starting a session is reported.
 */
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void StartSession()
    {
        Debug.Log("[analytics] Google Analytics session started");
    }
}
