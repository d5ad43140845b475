/*
 * Parses a JSON payload into records that hold no data: Read takes nothing from the object, and
 * ToJSONObject produces an empty one. The only thing a parse reports is whether the object had any
 * key, since the static Parse returns null for {} and an empty instance otherwise. Text is split
 * into array or object by DeserializeString, and array results are stored in m_data behind Data.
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
            public class ApiArrowRaidResetReceive
            {
                public class JSONData : ApiArrowInterface
                {

                    /// <summary>
                    /// {"k":0} yields an instance while {} yields null, even though both carry
                    /// nothing Read would use.
                    /// </summary>
                    public static ApiArrowRaidResetReceive.JSONData Parse(JSONObject json)
                    {
                        if (!IsEmptyObject(json)) {
			                ApiArrowRaidResetReceive.JSONData obj = new ApiArrowRaidResetReceive.JSONData();
				            obj.Read (json);
                            return obj;
                        }

                        return null;
                    }

                    public void Read(JSONObject json)
                    {
                    }

                    /// <summary>
                    /// Every call yields {}, so writing an instance out and parsing it again gives
                    /// null.
                    /// </summary>
                    public JSONObject ToJSONObject()
                    {
                        JSONObject obj = new JSONObject();

                        return obj;
                    }
                }


	            public System.Collections.Generic.List<ApiArrowRaidResetReceive.JSONData> m_data;

	            public ApiArrowRaidResetReceive ()
	            {
	            }

	            public System.Collections.Generic.List <ApiArrowRaidResetReceive.JSONData> Data {
		            get{ return m_data; }
	            }

	            public void ParseString(System.String jsonString)
	            {
		            // The cast succeeds only when the text starts with '['; otherwise it throws
		            // InvalidCastException.
		            JSONArray json = (JSONArray)DeserializeString (jsonString);
		            Parse (json);
	            }
	
	            public void Parse (JSONArray json)
	            {
		            // A new list on every call; [{"a":1}, {}] leaves Data with one instance and
		            // then null.
		            m_data = new System.Collections.Generic.List<ApiArrowRaidResetReceive.JSONData>();
		            foreach (JSONValue value in json) 
		            {
			            ApiArrowRaidResetReceive.JSONData obj = ApiArrowRaidResetReceive.JSONData.Parse(value.Obj);
			            m_data.Add(obj);
		            }
	            }

	            public static ApiArrowRaidResetReceive.JSONData ParseStringOne(System.String jsonString)
	            {
		            JSONObject json = (JSONObject)DeserializeString (jsonString);	
		            return ParseOne (json);
	            }

	            public static ApiArrowRaidResetReceive.JSONData ParseOne (JSONObject value)
	            {
		            return ApiArrowRaidResetReceive.JSONData.Parse(value);
	            }
            
                /// <summary>
                /// Take(1) stops at the first key; arrays compare Length with zero; any other type
                /// is treated as not empty.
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
			    /// Strings go through Int32.Parse, which throws on non-integer or out-of-range
			    /// text; numbers are cast toward zero, so -1.5 gives -1.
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
                    // Whole seconds after the Unix epoch in UTC, so 86400 gives one day past it.
                    DateTime datetime = (new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddSeconds (CastLong (json));
                    return datetime;
			    }
            
			    private static Object DeserializeString(System.String jsonString )
			    {
				    // Leading whitespace alone is trimmed; empty or blank text makes jsonString[0]
				    // throw IndexOutOfRangeException.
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
