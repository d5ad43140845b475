/*
 * Converts between Boomlagoon JSON and typed records: a top-level record with transactionId,
 * finishBlow, deadUnitNum, resetNum and a list of unit records, each holding id, hitPoint,
 * skillPoint and recoverNum. Text enters through ParseString for an array of records or
 * ParseStringOne for a single record. DeserializeString picks the JSON type from the first
 * non-blank character, and each record's static Parse skips empty objects before Read fills the
 * fields. ToJSONObject writes the same fields back out, and the outer class keeps the latest array
 * result in m_data.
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
            public class ApiArrowRaidEndSend
            {
                /// <summary>
                /// Integers are written as doubles and read back through CastInt, which accepts
                /// either a JSON number or a numeric string, so "finishBlow": "3" reads the same as
                /// 3.
                /// </summary>
                public class JSONData : ApiArrowInterface
                {
                    public System.String transactionId;
                    public System.Int32 finishBlow;
                    public System.Collections.Generic.List<ApiArrowRaidEndSend.JSONDataResultEnemyUnits> resultEnemyUnits;
                    public System.Int32 deadUnitNum;
                    public System.Int32 resetNum;

                    /// <summary>
                    /// An object with no keys gives null rather than a record, so callers of Parse
                    /// and ParseOne must handle null for {}.
                    /// </summary>
                    public static ApiArrowRaidEndSend.JSONData Parse(JSONObject json)
                    {
                        if (!IsEmptyObject(json)) {
			                ApiArrowRaidEndSend.JSONData obj = new ApiArrowRaidEndSend.JSONData();
				            obj.Read (json);
                            return obj;
                        }

                        return null;
                    }

                    public void Read(JSONObject json)
                    {
                        this.transactionId = json["transactionId"].Str;
                        this.finishBlow = CastInt(json["finishBlow"]);
                        // The list is replaced rather than appended to, so a second Read keeps
                        // only the second payload's units; an element that is an empty object is
                        // added as null.
                        this.resultEnemyUnits = new System.Collections.Generic.List<ApiArrowRaidEndSend.JSONDataResultEnemyUnits>();
			            foreach(JSONValue unitValue in json["resultEnemyUnits"].Array)
			            {
				            this.resultEnemyUnits.Add(ApiArrowRaidEndSend.JSONDataResultEnemyUnits.Parse(unitValue.Obj));
			            }

                        this.deadUnitNum = CastInt(json["deadUnitNum"]);
                        this.resetNum = CastInt(json["resetNum"]);
                    }

                    public JSONObject ToJSONObject()
                    {
                        JSONObject obj = new JSONObject();
                        obj["transactionId"] = this.transactionId;
                        // Boomlagoon holds JSON numbers as double, and every Int32 fits exactly in
                        // one, so CastInt in Read gets the same value back.
                        obj["finishBlow"] = (double)this.finishBlow;
                        obj["resultEnemyUnits"] = new JSONArray();
			            foreach(ApiArrowRaidEndSend.JSONDataResultEnemyUnits unit in this.resultEnemyUnits)
			            {
				            obj["resultEnemyUnits"].Array.Add (unit.ToJSONObject ());
			            }

                        obj["deadUnitNum"] = (double)this.deadUnitNum;
                        obj["resetNum"] = (double)this.resetNum;

                        return obj;
                    }
                }


                public class JSONDataResultEnemyUnits : ApiArrowInterface
                {
                    public System.Int32 id;
                    public System.Int32 hitPoint;
                    public System.Int32 skillPoint;
                    public System.Int32 recoverNum;

                    public static ApiArrowRaidEndSend.JSONDataResultEnemyUnits Parse(JSONObject json)
                    {
                        if (!IsEmptyObject(json)) {
			                ApiArrowRaidEndSend.JSONDataResultEnemyUnits obj = new ApiArrowRaidEndSend.JSONDataResultEnemyUnits();
				            obj.Read (json);
                            return obj;
                        }

                        return null;
                    }

                    public void Read(JSONObject json)
                    {
                        // Each field goes through CastInt, so {"id":"7","hitPoint":120.9} gives id
                        // 7 and hitPoint 120, with the fraction dropped by the cast.
                        this.id = CastInt(json["id"]);
                        this.hitPoint = CastInt(json["hitPoint"]);
                        this.skillPoint = CastInt(json["skillPoint"]);
                        this.recoverNum = CastInt(json["recoverNum"]);
                    }

                    public JSONObject ToJSONObject()
                    {
                        JSONObject obj = new JSONObject();
                        obj["id"] = (double)this.id;
                        obj["hitPoint"] = (double)this.hitPoint;
                        obj["skillPoint"] = (double)this.skillPoint;
                        obj["recoverNum"] = (double)this.recoverNum;

                        return obj;
                    }
                }


	            /// <summary>
	            /// Stays null until Parse or ParseString has run, and each of those calls puts in a
	            /// new list.
	            /// </summary>
	            public System.Collections.Generic.List<ApiArrowRaidEndSend.JSONData> m_data;

	            public ApiArrowRaidEndSend ()
	            {
	            }

	            public System.Collections.Generic.List <ApiArrowRaidEndSend.JSONData> Data {
		            get{ return m_data; }
	            }

	            public void ParseString(System.String jsonString)
	            {
		            // The cast expects an array; text that does not start with '[' comes back as a
		            // JSONObject, and the cast throws InvalidCastException.
		            JSONArray json = (JSONArray)DeserializeString (jsonString);
		            Parse (json);
	            }
	
	            public void Parse (JSONArray json)
	            {
		            // Entries keep their array order, and an empty object adds null rather than
		            // being skipped, so Data can hold nulls.
		            m_data = new System.Collections.Generic.List<ApiArrowRaidEndSend.JSONData>();
		            foreach (JSONValue value in json) 
		            {
			            ApiArrowRaidEndSend.JSONData obj = ApiArrowRaidEndSend.JSONData.Parse(value.Obj);
			            m_data.Add(obj);
		            }
	            }

	            public static ApiArrowRaidEndSend.JSONData ParseStringOne(System.String jsonString)
	            {
		            JSONObject json = (JSONObject)DeserializeString (jsonString);	
		            return ParseOne (json);
	            }

	            public static ApiArrowRaidEndSend.JSONData ParseOne (JSONObject value)
	            {
		            return ApiArrowRaidEndSend.JSONData.Parse(value);
	            }
            
                /// <summary>
                /// For objects, Take(1) stops at the first key, so emptiness is known without
                /// counting every key; arrays compare Length with zero; any other JSON type counts
                /// as not empty.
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
			    /// A JSON string goes through Int32.Parse, which throws on non-integer or
			    /// out-of-range text; a number is cast toward zero, so 3.9 gives 3 and -3.9 gives
			    /// -3.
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
                    // The value is read as whole seconds after the Unix epoch in UTC, so 86400
                    // gives a moment exactly one day after it, with DateTimeKind.Utc.
                    DateTime datetime = (new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddSeconds (CastLong (json));
                    return datetime;
			    }
            
			    private static Object DeserializeString(System.String jsonString )
			    {
				    // Only leading whitespace is trimmed before the first character is checked; an
				    // empty or all-blank string makes jsonString[0] throw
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
