/*
 * Maps a JSON object holding one integer, area, to a typed record and back. Text reaches the
 * record through ParseString for an array or ParseStringOne for a single object. DeserializeString
 * picks the JSON type from the first non-blank character, the record's static Parse returns null
 * for an empty object, and Read fills area through CastInt. Array results are kept in m_data and
 * exposed through Data.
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
            public class ApiArrowRaidOpenSend
            {
                public class JSONData : ApiArrowInterface
                {
                    public System.Int32 area;

                    /// <summary>
                    /// {} gives null rather than a record with area 0, so callers need a null
                    /// check.
                    /// </summary>
                    public static ApiArrowRaidOpenSend.JSONData Parse(JSONObject json)
                    {
                        if (!IsEmptyObject(json)) {
			                ApiArrowRaidOpenSend.JSONData obj = new ApiArrowRaidOpenSend.JSONData();
				            obj.Read (json);
                            return obj;
                        }

                        return null;
                    }

                    public void Read(JSONObject json)
                    {
                        // CastInt accepts both forms, so {"area":2} and {"area":"2"} both set area
                        // to 2.
                        this.area = CastInt(json["area"]);
                    }

                    public JSONObject ToJSONObject()
                    {
                        JSONObject obj = new JSONObject();
                        // Stored as a double because Boomlagoon keeps numbers that way; Read casts
                        // it back, so area survives a write and reread unchanged.
                        obj["area"] = (double)this.area;

                        return obj;
                    }
                }


	            public System.Collections.Generic.List<ApiArrowRaidOpenSend.JSONData> m_data;

	            public ApiArrowRaidOpenSend ()
	            {
	            }

	            public System.Collections.Generic.List <ApiArrowRaidOpenSend.JSONData> Data {
		            get{ return m_data; }
	            }

	            public void ParseString(System.String jsonString)
	            {
		            // Text that does not start with '[' becomes a JSONObject, and this cast throws
		            // InvalidCastException.
		            JSONArray json = (JSONArray)DeserializeString (jsonString);
		            Parse (json);
	            }
	
	            public void Parse (JSONArray json)
	            {
		            // Each call replaces the list; an empty object in the array adds null at its
		            // position.
		            m_data = new System.Collections.Generic.List<ApiArrowRaidOpenSend.JSONData>();
		            foreach (JSONValue value in json) 
		            {
			            ApiArrowRaidOpenSend.JSONData obj = ApiArrowRaidOpenSend.JSONData.Parse(value.Obj);
			            m_data.Add(obj);
		            }
	            }

	            public static ApiArrowRaidOpenSend.JSONData ParseStringOne(System.String jsonString)
	            {
		            JSONObject json = (JSONObject)DeserializeString (jsonString);	
		            return ParseOne (json);
	            }

	            public static ApiArrowRaidOpenSend.JSONData ParseOne (JSONObject value)
	            {
		            return ApiArrowRaidOpenSend.JSONData.Parse(value);
	            }
            
                /// <summary>
                /// Take(1) checks for any key without counting them all; arrays compare Length with
                /// zero; other JSON types count as not empty.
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
			    /// A string is parsed with Int32.Parse, which throws on bad or out-of-range text; a
			    /// number is cast, so 2.7 gives 2.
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
                    // Whole seconds after the Unix epoch in UTC, so 60 gives one minute past it.
                    DateTime datetime = (new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddSeconds (CastLong (json));
                    return datetime;
			    }
            
			    private static Object DeserializeString(System.String jsonString )
			    {
				    // Only leading whitespace is trimmed; a blank string makes jsonString[0] throw
				    // IndexOutOfRangeException.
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
