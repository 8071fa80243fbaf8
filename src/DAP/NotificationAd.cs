/*
 * Sends notification-ad load requests through a bridge picked once when the type initialises, and
 * returns Android results to the static Callback through Loom's queue.
 */
using System;
using UnityEngine;

namespace DAP {
	public sealed class NotificationAd: IDisposable {
		public static NotificationCallback Callback = null;

		public static void Load(int sid)
		{
 			DuAdNetworkBridge.Instance.LoadNotification(sid);
		}

		~NotificationAd()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		void Dispose(bool iAmBeingCalledFromDisposeAndNotFinalize) {
		}
	}

	#region NotificationAdBridge

	internal class DuAdNetworkBridge: IDuAdNetworkBridge
	{
		public static readonly IDuAdNetworkBridge Instance = createInstance();

		internal DuAdNetworkBridge() {}

		private static IDuAdNetworkBridge createInstance()
		{
			// Android gets the Android bridge; elsewhere the base bridge's LoadNotification does
			// nothing.
			if (Application.platform == RuntimePlatform.Android)
			{
				return new DuAdNetworkBridgeAndroid();
			}

			return new DuAdNetworkBridge();
		}

		public virtual void LoadNotification(int sid)
		{
		}
	}

	class NotificationAdBridgeListenerProxy: AndroidJavaProxy
	{
		public NotificationAdBridgeListenerProxy() :
			base("com.dianxinos.outerads.ad.notification.INotificationCallback") {}

		void result(AndroidJavaObject adResult) {
			// The Java result is read and the callback run inside the queued action, not on the
			// thread that called result.
			Loom.QueueOnMainThread(() => {
				bool isSuccessfulView = adResult.Call<bool>("isSuccessfulView");
				bool isCallToActionClicked = adResult.Call<bool>("isCallToActionClicked");

				// Callback
				if (NotificationAd.Callback != null) {
					NotificationAd.Callback(isSuccessfulView, isCallToActionClicked);
				}
			});
		}
	}
	#endregion
}
