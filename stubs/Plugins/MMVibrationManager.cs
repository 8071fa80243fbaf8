/*
 * Stand-in for the Nice Vibrations plugin: a haptic is reported, as the device would vibrate.
 */
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type)
        {
            Debug.Log("[vibration] " + type);
        }
    }
}
