using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZENVINIA
{
    /// <summary>
    /// Sends requests one at a time, in the order added, from a coroutine on its owner (the Client).
    /// A request the server did not answer is sent again up to two more times, then its error delegate is called.
    /// Callbacks run on the main thread.
    /// </summary>
    public class RequestQueue
    {
        private const int attempts = 3;
        private const float retryDelay = 1f;

        private readonly MonoBehaviour owner;
        private readonly Queue<Request> requests = new Queue<Request>();
        private bool isSending;

        public RequestQueue(MonoBehaviour owner)
        {
            this.owner = owner;
        }

        public void Add(Request request)
        {
            requests.Enqueue(request);
            if (!isSending)
            {
                isSending = true;
                owner.StartCoroutine(SendAll());
            }
        }

        private IEnumerator SendAll()
        {
            while (requests.Count > 0)
            {
                yield return SendOne(requests.Peek());
                requests.Dequeue();
            }
            isSending = false;
        }

        private IEnumerator SendOne(Request request)
        {
            for (int attempt = 1; ; attempt++)
            {
                if (attempt == 1 && request.RequestSent != null)
                {
                    Call(request.RequestSent);
                }

                yield return request.Send(ZENVINIARequests.timeout);

                if (request.transportError == null)
                {
                    Call(request.OnResponse);
                    yield break;
                }

                ZENVINIARequests.LogError(request.type + " request failed (attempt " + attempt + " of " + attempts + "): " + request.transportError);
                if (attempt >= attempts)
                {
                    Call(request.OnTransportFailed);
                    yield break;
                }

                yield return WaitForSecondsRealTime.Wait(retryDelay);
            }
        }

        // A callback that throws is logged, as Unity logs an exception in a coroutine; the queue goes on.
        private static void Call(Action callback)
        {
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogError("ZENVINIA callback failed: " + e);
            }
        }
    }
}
