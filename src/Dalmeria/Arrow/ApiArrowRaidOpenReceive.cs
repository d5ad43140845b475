/*
 * Handles a JSON payload whose record type has no fields: Read ignores every key and ToJSONObject
 * writes an empty object. Parsing therefore only tells whether a non-empty object was present.
 * Text goes through DeserializeString, then the record's static Parse returns an instance for a
 * non-empty object and null for {}. Array results are kept in m_data and read through Data.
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
            public class ApiArrowRaidOpenReceive
            {
                public class JSONData : ApiArrowInterface
                {

                    /// <summary>
                    /// {} gives null, while {"x":1} gives an instance that carries nothing, since
                    /// Read takes no keys.
                    /// </summary>
                    public static ApiArrowRaidOpenReceive.JSONData Parse(JSONObject json)
                    {
                        if (!IsEmptyObject(json)) {
			                ApiArrowRaidOpenReceive.JSONData obj = new ApiArrowRaidOpenReceive.JSONData();
				            obj.Read (json);
                            return obj;
                        }

                        return null;
                    }

                    public void Read(JSONObject json)
                    {
                    }

                    /// <summary>
                    /// The result is always {}, which Parse would turn back into null instead of an
                    /// instance.
                    /// </summary>
                    public JSONObject ToJSONObject()
                    {
                        JSONObject obj = new JSONObject();

                        return obj;
                    }
                }


	            public System.Collections.Generic.List<ApiArrowRaidOpenReceive.JSONData> m_data;

	            public ApiArrowRaidOpenReceive ()
	            {
	            }

	            public System.Collections.Generic.List <ApiArrowRaidOpenReceive.JSONData> Data {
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
		            // Each call replaces the list, so [{}, {"a":1}] leaves Data holding null and
		            // then one instance.
		            m_data = new System.Collections.Generic.List<ApiArrowRaidOpenReceive.JSONData>();
		            foreach (JSONValue value in json) 
		            {
			            ApiArrowRaidOpenReceive.JSONData obj = ApiArrowRaidOpenReceive.JSONData.Parse(value.Obj);
			            m_data.Add(obj);
		            }
	            }

	            public static ApiArrowRaidOpenReceive.JSONData ParseStringOne(System.String jsonString)
	            {
		            JSONObject json = (JSONObject)DeserializeString (jsonString);	
		            return ParseOne (json);
	            }

	            public static ApiArrowRaidOpenReceive.JSONData ParseOne (JSONObject value)
	            {
		            return ApiArrowRaidOpenReceive.JSONData.Parse(value);
	            }
            
                /// <summary>
                /// Take(1) looks for a first key without walking the rest; arrays compare Length
                /// with zero; other types count as not empty.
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
			    /// Strings go through Int32.Parse, which throws on bad or out-of-range text;
			    /// numbers are cast, so 5.8 becomes 5.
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
                    // Whole seconds after the Unix epoch in UTC, so 3600 gives one hour past it.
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
