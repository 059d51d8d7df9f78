using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZENVINIA
{
    /// <summary>
    /// Request whose answer is the raw body: GET when there is no form, else POST of the form fields.
    /// </summary>
    public class WWWRequest : Request
    {
        protected readonly string url;
        protected readonly Dictionary<string, string> form;
        protected readonly ZENVINIAErrorDelegate onError;
        private readonly Action<string> onSuccess;

        protected string responseText;

        public WWWRequest(string url, Dictionary<string, string> form, Action<string> onSuccess, ZENVINIAErrorDelegate onError)
        {
            this.url = url;
            this.form = form;
            this.onSuccess = onSuccess;
            this.onError = onError;
        }

        internal override IEnumerator Send(float timeout)
        {
            transportError = null;
            responseText = null;

            WWW www;
            try
            {
                www = form == null ? new WWW(url) : new WWW(url, CreateForm());
            }
            catch (Exception e)
            {
                transportError = e.Message;
                yield break;
            }

            // The network answers in wall-clock time, whatever the frame clock does.
            System.Diagnostics.Stopwatch waited = System.Diagnostics.Stopwatch.StartNew();
            while (!www.isDone)
            {
                if (timeout > 0 && waited.Elapsed.TotalSeconds > timeout)
                {
                    transportError = "timeout after " + timeout + " s";
                    www.Dispose();
                    yield break;
                }
                yield return null;
            }

            if (!string.IsNullOrEmpty(www.error))
            {
                transportError = www.error;
            }
            else
            {
                responseText = www.text;
            }
            www.Dispose();
        }

        internal override void OnResponse()
        {
            if (onSuccess != null)
            {
                onSuccess(responseText);
            }
        }

        internal override void OnTransportFailed()
        {
            Fail("no answer from " + url + ": " + transportError);
        }

        protected void Fail(string message)
        {
            ZENVINIARequests.LogError(message);
            if (onError != null)
            {
                onError(message);
            }
        }

        private WWWForm CreateForm()
        {
            WWWForm wwwForm = new WWWForm();
            foreach (var field in form)
            {
                if (field.Value != null)
                {
                    wwwForm.AddField(field.Key, field.Value);
                }
            }
            return wwwForm;
        }
    }
}
