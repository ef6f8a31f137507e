/*
 * Lets any thread queue an action, which a Dispatcher in the scene then runs on Unity's main
 * thread during its Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace JalveLix
{
    /// <summary>
    /// Runs actions queued from any thread on the main thread, in its Update.
    /// </summary>
    public class Dispatcher : MonoBehaviour
    {
        /// <summary>
        /// The queue is static, so it is shared by every Dispatcher. Each access locks on the queue
        /// itself.
        /// </summary>
        private static readonly Queue<Action> Actions = new Queue<Action>();

        public static void InvokeAsync(Action action)
        {
            lock (Actions)
            {
                Actions.Enqueue(action);
            }
        }

        private void Update()
        {
            while (true)
            {
                Action action;
                lock (Actions)
                {
                    if (Actions.Count == 0)
                    {
                        return;
                    }
                    action = Actions.Dequeue();
                }
                // The action runs outside the lock, so other threads can keep queuing. If it
                // throws, the rest of the queue waits for the next Update.
                action();
            }
        }
    }
}
