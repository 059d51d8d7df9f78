using System;
using System.Collections.Generic;
using MiniJSON;

namespace ZENVINIA
{
    /// <summary>
    /// Request to the ZENVINIA API: the answer is a JSON object; an object with "Error" or a body that is not
    /// a JSON object goes to the error delegate.
    /// </summary>
    public class ZENVINIARequest : WWWRequest
    {
        private readonly Action<Dictionary<string, object>> onSuccess;

        public ZENVINIARequest(string url, Dictionary<string, string> form, Action<Dictionary<string, object>> onSuccess, ZENVINIAErrorDelegate onError)
            : base(url, form, null, onError)
        {
            this.onSuccess = onSuccess;
        }

        internal override void OnResponse()
        {
            var data = Json.Deserialize(responseText) as Dictionary<string, object>;
            if (data == null)
            {
                Fail("answer of " + url + " is not a JSON object");
                return;
            }

            if (data.ContainsKey("Error"))
            {
                var error = data["Error"] as Dictionary<string, object>;
                if (error != null && error.ContainsKey("Message") && error["Message"] != null)
                {
                    Fail(Convert.ToString(error["Message"]));
                }
                else
                {
                    Fail(Json.Serialize(data["Error"]));
                }
                return;
            }

            if (onSuccess != null)
            {
                onSuccess(data);
            }
        }
    }
}
