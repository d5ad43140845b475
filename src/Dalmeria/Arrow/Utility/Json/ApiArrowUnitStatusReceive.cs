/*
 * Converts JSON text into typed unit status records and back again. ParseString trims the text,
 * picks array or object parsing from its first character, and hands each element to
 * JSONData.Parse. That reads the "units" array into JSONDataUnits records through their own Parse
 * and Read. ParseStringOne does the same for a single object. Objects with no keys become null
 * instead of records. ToJSONObject walks the same tree in reverse with the same key names, so Read
 * and ToJSONObject must change together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;


namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowUnitStatusReceive
    {

        /// <summary>
        /// Parse fills this with one entry per array element, in order. It stays null until Parse
        /// or ParseString runs, and it can hold null entries where an element was an empty object.
        /// </summary>
        public List<JSONData> m_data;
        public List<JSONData> Data
        {
            get { return m_data; }
        }


        /// <summary>
        /// The text's first non-whitespace character must be '[', because the result of
        /// DeserializeString is cast to JSONArray.
        /// </summary>
        public void ParseString(string jsonString)
        {
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            Parse(json);
        }
        public void Parse(JSONArray json)
        {
            m_data = new List<JSONData>();
            foreach (var item in json)
            {
                JSONData value = JSONData.Parse(item.Obj);
                m_data.Add(value);
            }
        }

        public static JSONData ParseStringOne(string jsonString)
        {
            JSONObject json = (JSONObject)DeserializeString(jsonString);
            return ParseOne(json);
        }
        public static JSONData ParseOne(JSONObject value)
        {
            var data = JSONData.Parse(value);
            return data;
        }


        /// <summary>
        /// Decides when the Parse methods return null. An object with no keys or an array with no
        /// elements counts as empty. Any other value type, such as a number or string, counts as
        /// non-empty.
        /// </summary>
        static bool IsEmptyObject(JSONValue value)
        {
            if (value.Type == JSONValueType.Object)
            {
                var obj = value.Obj;
                var c = obj.Take(1).Count();
                return 0 == c;
            }
            else if (value.Type == JSONValueType.Array)
            {
                var obj = value.Array;
                return 0 == obj.Length;
            }
            return false;
        }

        /// <summary>
        /// Takes a number either as a JSON number or as a numeric string. With no string value, the
        /// number is cast to int and truncated toward zero, so 7.9 gives 7. Otherwise int.Parse
        /// runs, so "42" gives 42 and "4.5" throws FormatException.
        /// </summary>
        static int CastInt(JSONValue json)
        {
            var json__ = json;
            string str__ = json__.Str;
            return (null == str__) ? (int)json.Number : int.Parse(json.Str);
        }

        static long CastLong(JSONValue json)
        {
            var json__ = json;
            string str__ = json__.Str;
            return (null == str__) ? (long)json.Number : long.Parse(json.Str);
        }

        /// <summary>
        /// Reads the value as whole seconds added to the UTC base, so 86400 gives midnight one day
        /// after the base.
        /// </summary>
        static DateTime StringToDateTime(JSONValue json)
        {
            DateTime datetime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
            return datetime;
        }


        static object DeserializeString(string jsonString)
        {
            // Leading whitespace is dropped so the bracket test sees the first real character.
            // Empty or all-whitespace text makes jsonString[0] throw IndexOutOfRangeException.
            jsonString = jsonString.TrimStart();
            if (jsonString[0] == (char)'[')
            {
                var json = JSONArray.Parse(jsonString);
                return json;
            }
            else
            {
                var json = JSONObject.Parse(jsonString);
                return json;
            }

        }







        public class JSONData : ApiArrowInterface
        {


        public List<JSONDataUnits> units;




            public static JSONData Parse(JSONObject json)
            {
                if (false == IsEmptyObject(json))
                {
                    var value = new JSONData();
                    value.Read(json);
                    return value;
                }
                return null;
            }


            public void Read(JSONObject json)
            {

                units = new List<JSONDataUnits>();
                // The "units" key must hold an array. Each element becomes a JSONDataUnits, or
                // null when that element is an empty object.
                foreach (var item in json["units"].Array)
                {
                    units.Add(JSONDataUnits.Parse(item.Obj));
                }

            }


            public JSONObject ToJSONObject()
            {
                var json = new JSONObject();

                // The empty array is stored first and then filled through json["units"].Array, so
                // the items land in the array the object already holds.
                json["units"] = new JSONArray();

                // Each entry of units must be non-null here, because ToJSONObject is called on
                // every one.
                foreach (var item in units)
                {
                    json["units"].Array.Add(item.ToJSONObject());
                }

                return json;
            }



        }


        public class JSONDataUnits : ApiArrowInterface
        {


        public int unitId;



        public int level;


        public int evolveLv;


        public int promoteLv;


        public List<int> grownParams;



        public int battlePower;




            public static JSONDataUnits Parse(JSONObject json)
            {
                if (false == IsEmptyObject(json))
                {
                    var value = new JSONDataUnits();
                    value.Read(json);
                    return value;
                }
                return null;
            }


            public void Read(JSONObject json)
            {

                unitId = CastInt(json["unitId"]);

                level = CastInt(json["level"]);

                evolveLv = CastInt(json["evolveLv"]);

                promoteLv = CastInt(json["promoteLv"]);

                grownParams = new List<int>();
                foreach (var item in json["grownParams"].Array)
                {
                    grownParams.Add(CastInt(item));
                }

                battlePower = CastInt(json["battlePower"]);

            }


            public JSONObject ToJSONObject()
            {
                var json = new JSONObject();

                json["unitId"] = unitId;

                json["level"] = level;

                json["evolveLv"] = evolveLv;

                json["promoteLv"] = promoteLv;

                json["grownParams"] = new JSONArray();

                // grownParams goes back out as plain numbers in list order, even when Read
                // received them as strings.
                foreach (var item in grownParams)
                {
                    json["grownParams"].Array.Add(item);
                }

                json["battlePower"] = battlePower;

                return json;
            }



        }
    }
}
