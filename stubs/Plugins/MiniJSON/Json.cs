// Stand-in for MiniJSON (the one-file JSON encoder/decoder the ZENVINIA plugin ships): hands on to Newtonsoft.Json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        // Returns Dictionary<string, object> for objects, List<object> for arrays, long for integers,
        // double for other numbers, bool, string or null; null also for broken text.
        public static object Deserialize(string json)
        {
            if (string.IsNullOrEmpty(json))
                return null;
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                {
                    var token = JToken.ReadFrom(reader);
                    if (reader.Read())
                        return null;
                    return Convert(token);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        private static object Convert(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    var obj = new Dictionary<string, object>();
                    foreach (var p in (JObject)token)
                        obj[p.Key] = Convert(p.Value);
                    return obj;
                case JTokenType.Array:
                    var arr = new List<object>();
                    foreach (var item in (JArray)token)
                        arr.Add(Convert(item));
                    return arr;
                case JTokenType.Integer:
                    return token.Value<long>();
                case JTokenType.Float:
                    return token.Value<double>();
                case JTokenType.Boolean:
                    return token.Value<bool>();
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return token.ToString();
            }
        }
    }
}
