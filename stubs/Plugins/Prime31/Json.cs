// Stand-in for Prime31's Json (MiniJSON-based encoder/decoder of the Prime31 plugins): hands on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Prime31
{
    public class JsonObject : Dictionary<string, object>
    {
    }

    public class JsonArray : List<object>
    {
    }

    public static class Json
    {
        // Objects are written by their public fields, under their exact names.
        private class PublicFieldsResolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                return type.GetFields(BindingFlags.Public | BindingFlags.Instance)
                    .Select(f => { var p = CreateProperty(f, memberSerialization); p.Readable = true; return p; })
                    .ToList();
            }
        }

        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new PublicFieldsResolver(),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        public static string encode(object obj)
        {
            return JsonConvert.SerializeObject(obj, settings);
        }

        // Returns a JsonObject, a JsonArray, a string, long, double, bool, or null (also for broken text).
        public static object decode(string json)
        {
            if (string.IsNullOrEmpty(json))
                return null;
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                    return Convert(JToken.ReadFrom(reader));
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object Convert(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    var obj = new JsonObject();
                    foreach (var p in (JObject)token)
                        obj[p.Key] = Convert(p.Value);
                    return obj;
                case JTokenType.Array:
                    var arr = new JsonArray();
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
