/*
 * Runs V5Request objects one after another on a single coroutine that AddRequest starts on its
 * first call. Update waits until no request is running and the queue is non-empty, then dequeues
 * and executes the next one. It passes a handler that clears the running state, so each Execute
 * must call its completionHandler before any later request can start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Alvotia.RestfulService
{
    public static class V5RequestQueue
    {
        private static Queue<V5Request> m_requestQueue = new Queue<V5Request>();
        private static bool m_initialized = false;

        public static void AddRequest(V5Request request)
        {
            if(!m_initialized)
            {
                MainThreadDispatcher.StartCoroutine(Update());
                m_initialized = true;
            }
            m_requestQueue.Enqueue(request);
        }

        private static System.Collections.IEnumerator Update()
        {
            bool waiting = false;
            while (true)
            {
                yield return new WaitWhile(()=>
                {
                    return waiting || !(m_requestQueue.Count > 0);
                });

                System.Action completionHandler = () =>
                {
                    waiting = false;
                };

                // Set before Execute so that a handler invoked synchronously inside Execute still
                // leaves waiting false afterwards.
                waiting = true;
                V5Request request = m_requestQueue.Dequeue();
                request.Execute(completionHandler);
            }
        }
    }

    public abstract class V5Request
    {
        public abstract void Execute(System.Action completionHandler);
    }
}
