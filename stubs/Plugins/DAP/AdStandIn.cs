/*
 * The load-and-show course the ad stand-ins (DAP's and Google Mobile Ads') share: an ad loads in
 * a later frame; showing a loaded ad reports it shown and, some seconds later, ended; showing none
 * reports error 1001. Callbacks come on the main thread, through Loom.
 */
using System;
using UnityEngine;

namespace DAP
{
    public abstract class AdStandIn
    {
        readonly string kind;
        protected object id;
        protected bool loaded;

        protected AdStandIn(string kind, object id)
        {
            this.kind = kind;
            this.id = id;
        }

        protected void Load(Action received)
        {
            Loom.QueueOnMainThread(() =>
            {
                loaded = true;
                received();
            });
        }

        protected void Show(Action shown, float seconds, Action ended, Action<int> error)
        {
            if (!loaded)
            {
                Loom.QueueOnMainThread(() => error(1001));
                return;
            }
            loaded = false;
            Debug.Log("[ad] " + kind + " " + id + " shown");
            Loom.QueueOnMainThread(shown);
            Loom.QueueOnMainThread(() =>
            {
                Debug.Log("[ad] " + kind + " " + id + " ended");
                ended();
            }, seconds);
        }
    }
}
