/*
 * Keeps static session state for a REST service (nonce, user id and token, service configs, and
 * the gap between server and local clocks) and runs queued observable requests one at a time on a
 * single coroutine. Setting LastServerTime recomputes ServerTimeOffset, which ServerNow adds to
 * the local UTC clock. AddRequest turns each observable into an enumerator bound to a new cancel
 * token and enqueues it. The first call starts Update on the MainThreadDispatcher, and Update then
 * dequeues and yields each enumerator in turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using SimpleJSON;

namespace Alvotia.RestfulService
{
    public static class ServiceSession
    {
        private static long lastServerTime = 0;
        private static long serverTimeOffset = 0;
        public static bool m_allowDebug = false;
        public static string nonce = string.Empty;
        public static string UserID = string.Empty;
        public static string UserToken = string.Empty;

        /// <summary>
        /// Configuration details (urls, etc.) for the ServiceSession.
        /// </summary>
        public static ServiceData ServiceConfigs = null;

        private static bool m_subscribed = false;
        private static Queue<IEnumerator> m_requestQueue = new Queue<IEnumerator>();

        public static bool AllowDebug
        {
            // Logging needs both the flag and a development build, so a release build never logs
            // here even with m_allowDebug set.
            get { return m_allowDebug && Debug.isDebugBuild; }
        }

        public static string Nonce
        {
            get { return nonce; }
            set
            {
                if (AllowDebug)
                {
                     Debug.Log("Nonce=" + value);
                }
             
                nonce = value;
            }
        }

        public static long LastServerTime
        {
            get { return lastServerTime; }
            set
            {
                lastServerTime = value;

                DateTime serverTime = DateTimeHelper.UnixTimeToDateTime(lastServerTime); 
                DateTime now = DateTime.UtcNow;
                // Offset is server minus local time in milliseconds, rounded; for example a server
                // clock 1500.4 ms ahead of UtcNow gives +1500, and ServerNow then reads 1500 ms
                // ahead of the local clock.
                ServerTimeOffset = (long)Math.Round(serverTime.Subtract(now).TotalMilliseconds);
            }
        }

        public static long ServerTimeOffset
        {
            get { return serverTimeOffset; }
            private set { serverTimeOffset = value; }
        }

        public static DateTime ServerNow
        {
            get { return DateTime.UtcNow.AddMilliseconds(serverTimeOffset); }
        }

        public static RequestCancelToken AddRequest<T>(IObservable<T> request, Action<T> onResult, Action<Exception> onError)
        {
            RequestCancelToken cancelToken = new RequestCancelToken();
            CancellationToken token = new CancellationToken(cancelToken);
            IEnumerator enumerator = request.ToAwaitableEnumerator<T>(onResult, onError, token);
            m_requestQueue.Enqueue(enumerator);

            // Only the first call starts the coroutine, and every later call just enqueues for the
            // same Update loop.
            if (!m_subscribed)
            {
                MainThreadDispatcher.StartCoroutine(Update());
            }

            m_subscribed = true;
            return cancelToken;
        }

        private static System.Collections.IEnumerator Update()
        {
            while (true)
            {
                // Idles one frame at a time while the queue is empty; the loop never exits, so the
                // coroutine lives for the dispatcher's lifetime.
                while (m_requestQueue.Count == 0)
                {
                    yield return null;
                }

                IEnumerator request = m_requestQueue.Dequeue();
                // Yielding the nested enumerator suspends Update until that request finishes, so
                // requests complete strictly in enqueue order.
                yield return request;
            }
        }
    }
}
