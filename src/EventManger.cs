/*
 * Passes named events from the game to the ad managers. fireOut queues an event with its
 * arguments; processOutEvents, which the ad managers call from FixedUpdate, calls the method
 * registered under that name on each registered target, by name, with those arguments.
 * deregisterOut drops every registration of a target.
 */
using System.Collections.Generic;
using System.Reflection;

public static class EventManger
{
    class Registration
    {
        public string eventName;
        public object target;
        public string methodName;
    }

    static List<Registration> registrations = new List<Registration>();
    static Queue<KeyValuePair<string, object[]>> outEvents = new Queue<KeyValuePair<string, object[]>>();

    public static void registerOut(string eventName, object target, string methodName)
    {
        registrations.Add(new Registration { eventName = eventName, target = target, methodName = methodName });
    }

    public static void deregisterOut(object target)
    {
        registrations.RemoveAll(r => r.target == target);
    }

    public static void fireOut(string eventName, params object[] args)
    {
        outEvents.Enqueue(new KeyValuePair<string, object[]>(eventName, args));
    }

    public static void processOutEvents()
    {
        while (outEvents.Count > 0)
        {
            KeyValuePair<string, object[]> outEvent = outEvents.Dequeue();
            foreach (Registration registration in registrations.FindAll(r => r.eventName == outEvent.Key))
            {
                MethodInfo method = registration.target.GetType().GetMethod(registration.methodName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                method.Invoke(registration.target, outEvent.Value);
            }
        }
    }
}
