/*
 * Stand-in for Loom, the main-thread dispatcher the DAP SDK's bridge uses: an action queued from
 * any thread runs on the main thread, in the Update of a later frame, after an optional delay.
 * The ad stand-ins also use it to call back the scripts as their SDKs would.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DAP
{
    public class Loom : MonoBehaviourSingleton<Loom>
    {
        class Queued
        {
            public Action action;
            public float time;
            public int frame;
        }

        static List<Queued> queued = new List<Queued>();

        public static void QueueOnMainThread(Action action)
        {
            QueueOnMainThread(action, 0f);
        }

        public static void QueueOnMainThread(Action action, float time)
        {
            GetSingleton();
            lock (queued)
            {
                queued.Add(new Queued { action = action, time = Time.time + time, frame = Time.frameCount });
            }
        }

        void Update()
        {
            List<Queued> due;
            lock (queued)
            {
                due = queued.FindAll(q => q.frame < Time.frameCount && q.time <= Time.time);
                queued.RemoveAll(due.Contains);
            }
            foreach (Queued q in due)
            {
                try
                {
                    q.action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
