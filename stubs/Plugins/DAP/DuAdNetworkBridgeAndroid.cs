/*
 * Stand-in for the DAP SDK's Android bridge and its Java side. LoadNotification loads a
 * notification ad, which two seconds later shows and is viewed without a click; the Java side
 * then reports the result through the game's listener proxy, as a Java object whose methods are
 * the C# methods below.
 */
using UnityEngine;

namespace DAP
{
    internal class DuAdNetworkBridgeAndroid : DuAdNetworkBridge
    {
        public override void LoadNotification(int sid)
        {
            Debug.Log("[ad] notification ad " + sid + " requested");
            AndroidJavaProxy listener = new NotificationAdBridgeListenerProxy();
            Loom.QueueOnMainThread(() =>
            {
                Debug.Log("[ad] notification ad " + sid + " shown");
                listener.Invoke("result", new object[] { new NotificationResult(true, false) });
            }, 2f);
        }

        class NotificationResult : AndroidJavaObject
        {
            readonly bool successfulView, callToActionClicked;

            public NotificationResult(bool successfulView, bool callToActionClicked)
                : base("com.dianxinos.outerads.ad.notification.NotificationResult")
            {
                this.successfulView = successfulView;
                this.callToActionClicked = callToActionClicked;
            }

            bool isSuccessfulView()
            {
                return successfulView;
            }

            bool isCallToActionClicked()
            {
                return callToActionClicked;
            }
        }
    }
}
