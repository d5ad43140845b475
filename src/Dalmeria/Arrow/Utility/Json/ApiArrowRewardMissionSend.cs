/*
 * Holds the request for the mission reward call and uses the same parsing path as the response
 * side, but JSONData carries no fields. Read ignores its input, and ToJSONObject always returns an
 * empty object. So a non-empty object parses to an instance that holds nothing, while {} parses to
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;
namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary>
	/// API ミッション報酬決定の送信情報を作成するクラス
	/// </summary>
	public class ApiArrowRewardMissionSend
	{

		public List<JSONData> m_data;

		public List<JSONData> Data
		{
			get
			{
				return m_data;
			}
		}

		public void ParseString(string jsonString)
		{
			// ParseString expects array text. Object text makes this cast throw
			// InvalidCastException.
			var array = (JSONArray)DeserializeString(jsonString);

			this.Parse(array);
		}

		public void Parse(JSONArray json)
		{

			// Replaced on each call. The list gets one entry per array element, with null for each
			// {}.
			this.m_data = new List<JSONData>();

			foreach (var item in json)
			{
				var obj = JSONData.Parse(item.Obj);

				this.m_data.Add(obj);
			}
		}

		public static JSONData ParseStringOne(string jsonString)
		{
			var obj = (JSONObject)DeserializeString(jsonString);

			return ParseOne(obj);
		}

		public static JSONData ParseOne(JSONObject value)
		{
			var data = JSONData.Parse(value);

			return data;

		}


		private static bool IsEmptyObject(JSONValue value)
		{
			if (value.Type == JSONValueType.Object)
			{
				var obj = value.Obj;

				// True only for an object with no keys. Take(1) avoids walking the remaining
				// pairs.
				return 0 == obj.Take(1).Count();

			}
			else if (value.Type == JSONValueType.Array)
			{
				var array = value.Array;
				return 0 == array.Length;
			}

			return false;

		}

		private static int CastInt(JSONValue json)
		{
			var val = json;

			if (val.Str != null) {
			
				// A string such as "7" becomes 7. Non-numeric or oversized text makes int.Parse
				// throw.
				return int.Parse(val.Str);
			}

			return (int)val.Number;

		}
	
		private static long CastLong(JSONValue json)
		{
			var val = json;

			if (val.Str != null) {
			
				return long.Parse(val.Str);
			}

			return (long)val.Number;

		}

		private static DateTime StringToDateTime(JSONValue json)
		{
			var dateTime = new
				DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
	
			return  dateTime;
		}
		
		private static object DeserializeString(string jsonString){

			jsonString = jsonString.TrimStart();
			// Leading whitespace is removed first so that " [" is still treated as an array. An
			// empty string throws IndexOutOfRangeException.
			if (jsonString [0] == '[') {
				
				return JSONArray.Parse (jsonString);
			}

			return JSONObject.Parse (jsonString);

		}


		public class JSONData : ApiArrowInterface
		{
		

			public static JSONData Parse(JSONObject json)
			{
				if (!IsEmptyObject(json))
				{
					JSONData obj = new JSONData();
					obj.Read(json);
		
					return obj;
				}

				// Because ToJSONObject writes {}, feeding its output back through Parse gives
				// null, not an instance.
				return null;
 			
			}
			
			public void Read(JSONObject json)
			{
			}

			public JSONObject ToJSONObject() {

				JSONObject json = new JSONObject();


				return json;
			}
		}
		

	}
}
