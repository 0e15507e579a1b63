// Stand-in for the UniRx library (old API), written for this build from the calls in
// Alvotia/RestfulService: cold observables over System.IObservable<T> (UniRx's own IObservable is
// deliberately not declared), Retry, Select, ToAwaitableEnumerator, ObservableWWW over
// UnityEngine.WWW, and MainThreadDispatcher running coroutines on a hidden host object.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public interface ICancelable : IDisposable
    {
        bool IsDisposed { get; }
    }

    /// <summary>Cancellation is requested once the source it was made from is disposed.</summary>
    public struct CancellationToken
    {
        private readonly ICancelable m_source;

        public CancellationToken(ICancelable source)
        {
            m_source = source;
        }

        public bool IsCancellationRequested
        {
            get { return m_source != null && m_source.IsDisposed; }
        }
    }

    /// <summary>The error an ObservableWWW request ends with when the answer carries an error.</summary>
    public class WWWErrorException : Exception
    {
        public WWWErrorException(WWW www) : base(www.error)
        {
            WWW = www;
        }

        public WWW WWW { get; private set; }
    }

    internal sealed class Disposable : ICancelable
    {
        private Action m_onDispose;

        public Disposable(Action onDispose)
        {
            m_onDispose = onDispose;
        }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if (!IsDisposed)
            {
                IsDisposed = true;
                Action a = m_onDispose;
                m_onDispose = null;
                if (a != null)
                {
                    a();
                }
            }
        }
    }

    internal sealed class Observer<T> : IObserver<T>
    {
        private readonly Action<T> m_next;
        private readonly Action<Exception> m_error;
        private readonly Action m_completed;

        public Observer(Action<T> next, Action<Exception> error, Action completed)
        {
            m_next = next;
            m_error = error;
            m_completed = completed;
        }

        public void OnNext(T value)
        {
            m_next(value);
        }

        public void OnError(Exception error)
        {
            m_error(error);
        }

        public void OnCompleted()
        {
            m_completed();
        }
    }

    /// <summary>A cold observable: each subscription runs the subscribe function afresh.</summary>
    internal sealed class ColdObservable<T> : IObservable<T>
    {
        private readonly Func<IObserver<T>, IDisposable> m_subscribe;

        public ColdObservable(Func<IObserver<T>, IDisposable> subscribe)
        {
            m_subscribe = subscribe;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return m_subscribe(observer);
        }
    }

    public static class Observable
    {
        /// <summary>Subscribes again after an error, up to retryCount subscriptions in all; the last error passes on.</summary>
        public static IObservable<T> Retry<T>(this IObservable<T> source, int retryCount)
        {
            return new ColdObservable<T>(observer =>
            {
                int attempts = 0;
                IDisposable current = null;
                Disposable whole = new Disposable(() => current.Dispose());
                Action subscribe = null;
                subscribe = () =>
                {
                    ++attempts;
                    current = source.Subscribe(new Observer<T>(
                        observer.OnNext,
                        e =>
                        {
                            if (whole.IsDisposed)
                            {
                                return;
                            }
                            if (attempts < retryCount)
                            {
                                subscribe();
                            }
                            else
                            {
                                observer.OnError(e);
                            }
                        },
                        observer.OnCompleted));
                };
                subscribe();
                return whole;
            });
        }

        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector)
        {
            return new ColdObservable<TR>(observer => source.Subscribe(new Observer<T>(
                value =>
                {
                    TR result;
                    try
                    {
                        result = selector(value);
                    }
                    catch (Exception e)
                    {
                        observer.OnError(e);
                        return;
                    }
                    observer.OnNext(result);
                },
                observer.OnError,
                observer.OnCompleted)));
        }

        /// <summary>
        /// A coroutine that subscribes when first stepped and runs until the source ends: then
        /// onResult gets the last value (if any) or onError the error. Once the token asks for
        /// cancellation the subscription is dropped and neither is called.
        /// </summary>
        public static IEnumerator ToAwaitableEnumerator<T>(this IObservable<T> source, Action<T> onResult, Action<Exception> onError, CancellationToken cancel = default(CancellationToken))
        {
            if (cancel.IsCancellationRequested)
            {
                yield break;
            }
            bool done = false, hasValue = false;
            T last = default(T);
            Exception error = null;
            IDisposable subscription = source.Subscribe(new Observer<T>(
                v => { hasValue = true; last = v; },
                e => { error = e; done = true; },
                () => done = true));
            try
            {
                while (!done)
                {
                    if (cancel.IsCancellationRequested)
                    {
                        yield break;
                    }
                    yield return null;
                }
            }
            finally
            {
                subscription.Dispose();
            }
            if (cancel.IsCancellationRequested)
            {
                yield break;
            }
            if (error != null)
            {
                if (onError == null)
                {
                    throw error;
                }
                onError(error);
            }
            else if (hasValue && onResult != null)
            {
                onResult(last);
            }
        }
    }

    public static class ObservableWWW
    {
        public static IObservable<WWW> GetWWW(string url, Dictionary<string, string> headers = null)
        {
            return Fetch(url, null, headers);
        }

        public static IObservable<WWW> PostWWW(string url, byte[] postData, Dictionary<string, string> headers = null)
        {
            return Fetch(url, postData, headers);
        }

        /// <summary>Each subscription makes a new request; an answer with an error ends in WWWErrorException.</summary>
        private static IObservable<WWW> Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            return new ColdObservable<WWW>(observer =>
            {
                Disposable subscription = new Disposable(null);
                MainThreadDispatcher.StartCoroutine(Run(url, postData, headers, observer, subscription));
                return subscription;
            });
        }

        private static IEnumerator Run(string url, byte[] postData, Dictionary<string, string> headers, IObserver<WWW> observer, ICancelable subscription)
        {
            WWW www = new WWW(url, postData, headers);
            // The request is not aborted when the subscription is disposed: the coroutine still
            // waits for the whole download and only then drops the answer. Nor is the WWW
            // disposed. UniRx instead checks its cancellation each frame while waiting and
            // disposes the WWW when it stops.
            yield return www;
            if (subscription.IsDisposed)
            {
                yield break;
            }
            if (!string.IsNullOrEmpty(www.error))
            {
                observer.OnError(new WWWErrorException(www));
            }
            else
            {
                observer.OnNext(www);
                observer.OnCompleted();
            }
        }
    }

    /// <summary>Runs coroutines on a hidden host object, made when first needed and kept across scene loads.</summary>
    public static class MainThreadDispatcher
    {
        private sealed class Host : MonoBehaviour
        {
        }

        private static Host s_host;

        public static Coroutine StartCoroutine(IEnumerator routine)
        {
            if (s_host == null)
            {
                GameObject go = new GameObject("MainThreadDispatcher");
                go.hideFlags = HideFlags.HideAndDontSave;
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_host = go.AddComponent<Host>();
            }
            return s_host.StartCoroutine(routine);
        }
    }
}
