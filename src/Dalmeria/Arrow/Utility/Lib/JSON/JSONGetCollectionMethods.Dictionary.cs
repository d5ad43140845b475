using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Lib.JSON
{
    internal static partial class JSONGetCollectionMethods
    {
        /// <summary>
        /// Reads the object under key as records keyed by int. Null when the key is missing or not
        /// an object; entries whose key is not an integer or whose value is not an object are skipped.
        /// </summary>
        public static TDictionary GetIntDictionary<T, TDictionary>(this JSONObject json, string key)
            where T : ISerializableJSONObject<T>, new()
            where TDictionary : IDictionary<int, T>, new()
        {
            JSONObject jobj = json.GetObject(key);
            if (jobj == null)
            {
                return default(TDictionary);
            }
            TDictionary result = new TDictionary();
            foreach (var pair in jobj)
            {
                int id;
                if (pair.Value != null && pair.Value.Type == JSONValueType.Object && int.TryParse(pair.Key, out id))
                {
                    result[id] = new T().FromJSONObject(pair.Value.Obj);
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the object under key as records keyed by string. Null when the key is missing or
        /// not an object; entries whose value is not an object are skipped.
        /// </summary>
        public static TDictionary GetStringDictionary<T, TDictionary>(this JSONObject json, string key)
            where T : ISerializableJSONObject<T>, new()
            where TDictionary : IDictionary<string, T>, new()
        {
            JSONObject jobj = json.GetObject(key);
            if (jobj == null)
            {
                return default(TDictionary);
            }
            TDictionary result = new TDictionary();
            foreach (var pair in jobj)
            {
                if (pair.Value != null && pair.Value.Type == JSONValueType.Object)
                {
                    result[pair.Key] = new T().FromJSONObject(pair.Value.Obj);
                }
            }
            return result;
        }
    }
}
