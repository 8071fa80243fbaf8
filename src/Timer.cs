/*
 * Runs a parameterless task once after a delay in seconds, as a coroutine started on the given
 * MonoBehaviour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;




public class Timer
{
    public delegate void Task(); //Called when the task is this being performed

    private static MonoBehaviour behaviour;

    public static void Schedule(MonoBehaviour _behaviour, float delay, Task task)
    {
        behaviour = _behaviour;
        behaviour.StartCoroutine(DoTask(task, delay));
    }

    private static IEnumerator DoTask(Task task, float delay)
    {
        // WaitForSeconds counts scaled game time.
        yield return new WaitForSeconds(delay);
        task();
    }
}
