/*
 * Runs coroutines built by non-MonoBehaviour code on this singleton. The call is invoked with the
 * progress delegate, message and code, and the returned Coroutine handle lets callers yield on it.
 */
using System;
using System.Collections;

namespace Alvotia.Serialization
{
    public class SerializationHelper : Singleton<SerializationHelper>
    {
        public UnityEngine.Coroutine StartSerializtionRoutine(Func<ProgressDelegate, string, int, IEnumerator> call, ProgressDelegate progressDelegate, string message, int code )
        {
            return StartCoroutine(call(progressDelegate, message, code));
        }
    }
}
