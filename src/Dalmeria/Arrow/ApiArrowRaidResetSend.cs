/*
 * Maps a JSON object with a single integer field, area, to a typed record and back. ParseString
 * handles an array of such objects and ParseStringOne a single one, both going through
 * DeserializeString, which chooses the JSON type from the first non-blank character. The record's
 * static Parse returns null for an empty object and otherwise fills area through CastInt. Array
 * results are kept in m_data and read through Data.
 */
using Boomlagoon.JSON;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalmeria.Arrow
{
	namespace Utility
	{
		namespace Json
		{
            public class ApiArrowRaidResetSend
            {
                public class JSONData : ApiArrowInterface
                {
                    public System.Int32 area;

                    /// <summary>
                    /// An object with no keys gives null, not a record with area 0, so callers must
                    /// check for null.
                    /// </summary>
                    public static ApiArrowRaidResetSend.JSONData Parse(JSONObject json)
                    {
                        if (!IsEmptyObject(json)) {
			                ApiArrowRaidResetSend.JSONData obj = new ApiArrowRaidResetSend.JSONData();
				            obj.Read (json);
                            return obj;
                        }

                        return null;
                    }

                    public void Read(JSONObject json)
                    {
                        // CastInt takes a number or a numeric string, so {"area":4} and
                        // {"area":"4"} both set area to 4, and 4.6 sets it to 4.
                        this.area = CastInt(json["area"]);
                    }

                    public JSONObject ToJSONObject()
                    {
                        JSONObject obj = new JSONObject();
                        // Boomlagoon keeps numbers as double, and any Int32 fits exactly, so Read
                        // recovers the same area.
                        obj["area"] = (double)this.area;

                        return obj;
                    }
                }


	            public System.Collections.Generic.List<ApiArrowRaidResetSend.JSONData> m_data;

	            public ApiArrowRaidResetSend ()
	            {
	            }

	            public System.Collections.Generic.List <ApiArrowRaidResetSend.JSONData> Data {
		            get{ return m_data; }
	            }

	            public void ParseString(System.String jsonString)
	            {
		            // Text not starting with '[' becomes a JSONObject, and this cast throws
		            // InvalidCastException.
		            JSONArray json = (JSONArray)DeserializeString (jsonString);
		            Parse (json);
	            }
	
	            public void Parse (JSONArray json)
	            {
		            // Replaces the list on each call; an empty object in the array adds null at
		            // its position, so Data can hold nulls.
		            m_data = new System.Collections.Generic.List<ApiArrowRaidResetSend.JSONData>();
		            foreach (JSONValue value in json) 
		            {
			            ApiArrowRaidResetSend.JSONData obj = ApiArrowRaidResetSend.JSONData.Parse(value.Obj);
			            m_data.Add(obj);
		            }
	            }

	            public static ApiArrowRaidResetSend.JSONData ParseStringOne(System.String jsonString)
	            {
		            JSONObject json = (JSONObject)DeserializeString (jsonString);	
		            return ParseOne (json);
	            }

	            public static ApiArrowRaidResetSend.JSONData ParseOne (JSONObject value)
	            {
		            return ApiArrowRaidResetSend.JSONData.Parse(value);
	            }
            
                /// <summary>
                /// Take(1) finds whether any key exists without counting all of them; arrays
                /// compare Length with zero; other types count as not empty.
                /// </summary>
                private static bool IsEmptyObject(JSONValue value)
			    {
				    if (value.Type == JSONValueType.Object)
				    {
					    var obj = value.Obj;
				        return 0 == obj.Take(1).Count();
				    }
				    else if (value.Type == JSONValueType.Array)
				    {
					    var ary = value.Array;
				        return 0 == ary.Length;
				    }

				    return false;
			    }

			    /// <summary>
			    /// A string goes through Int32.Parse, which throws on bad or out-of-range text; a
			    /// number is cast, dropping any fraction.
			    /// </summary>
			    private static int CastInt(JSONValue json)
			    {
				    var t = json.Str;
				    if( t == null ){
					    return (int)json.Number;
				    }
				    else{
					    return Int32.Parse (json.Str);
				    }
			    }

			    private static long CastLong(JSONValue json)
			    {
				    var t = json.Str;
				    if( t == null ){
					    return (long)json.Number;
				    }
				    else{
					    return Int64.Parse (json.Str);
				    }
			    }
            
			    private static DateTime StringToDateTime(JSONValue json)
			    {
                    // Whole seconds after the Unix epoch in UTC, so 7200 gives two hours past it.
                    DateTime datetime = (new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddSeconds (CastLong (json));
                    return datetime;
			    }
            
			    private static Object DeserializeString(System.String jsonString )
			    {
				    // Only leading whitespace is trimmed; an empty or blank string makes
				    // jsonString[0] throw IndexOutOfRangeException.
				    jsonString = jsonString.TrimStart();
				    if (jsonString[0] == '[') {
					    JSONArray json = JSONArray.Parse(jsonString);
					    return json;
				    } else {
					    JSONObject json = JSONObject.Parse(jsonString);
					    return json;
				    }
			    }
            }
        }
    }
}
