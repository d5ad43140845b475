/*
 * Extension methods on JSONObject that read the value under a key as a dictionary of
 * ISerializableJSONObject items, keyed by int or by string.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Lib.JSON
{
    internal static partial class JSONGetCollectionMethods
    {
        /// <summary>
        /// Gets dictionary with int keys.
        /// </summary>
        public static Dictionary<int, T> GetIntDictionary<T>(this JSONObject json, string key) where T : ISerializableJSONObject<T>, new()
        {
            // Fixes the container type to Dictionary<int, T>, so callers only name the element
            // type.
            return GetIntDictionary<T, Dictionary<int, T>>(json, key);
        }

        /// <summary>
        /// Gets dictionary with string keys.
        /// </summary>
        public static Dictionary<string, T> GetStringDictionary<T>(this JSONObject json, string key) where T : ISerializableJSONObject<T>, new()
        {
            return GetStringDictionary<T, Dictionary<string, T>>(json, key);
        }
    }
}
