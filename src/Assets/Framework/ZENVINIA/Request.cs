using System.Collections;

namespace ZENVINIA
{
    /// <summary>
    /// A request to a ZENVINIA server. Built by ZENVINIARequests, sent by Client.Instance.requestQueue.Add(request).
    /// </summary>
    public abstract class Request
    {
        public enum Type
        {
            Other,
            GetGlobalHighscores,
            GetGlobalRankings,
            GetFriendsHighscores,
            GetFriendsRankings
        }

        public Type type = Type.Other;

        /// <summary> Called by the queue just before the request is sent. </summary>
        public System.Action RequestSent;

        /// <summary> Why the last send did not get an answer from the server; null when it did. </summary>
        internal string transportError;

        /// <summary> Sends the request once, waiting at most timeout seconds (0: no limit). </summary>
        internal abstract IEnumerator Send(float timeout);

        /// <summary> Hands the answer of the last send on. </summary>
        internal abstract void OnResponse();

        /// <summary> Reports that the server could not be reached. </summary>
        internal abstract void OnTransportFailed();
    }
}
