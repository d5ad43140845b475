/*
 * Reads one integer, recieveMoney, from JSON text into records and writes it back out. Text passes
 * through DeserializeString. ParseString requires an array and fills the list behind Data, one
 * record per element. ParseStringOne handles a single object. The empty-object check makes {}
 * produce null instead of a record, and CastInt accepts the value as either a number or a numeric
 * string.
 */
namespace Dalmeria.Arrow.Utility.Json
{
	/**
	 *recieveMoney
	 *取得したギルド貢献度ポイント
	 */
	public class ApiArrowGuildRecvRespectRewardReceive
	{	
		/// <summary>
		/// Null before the first Parse call, and each later call swaps in a new list.
		/// </summary>
		public System.Collections.Generic.List<JSONData> m_data;
		public ApiArrowGuildRecvRespectRewardReceive()
		{
		}

		public System.Collections.Generic.List<JSONData> Data {
			get { return m_data;}
		}

		public void ParseString(string jsonString)
		{
			Boomlagoon.JSON.JSONArray obj = (Boomlagoon.JSON.JSONArray)DeserializeString(jsonString);
			// Text such as "  [{...}]" works because DeserializeString trims leading whitespace
			// before checking for '['.
			this.Parse(obj);
		}

		public void Parse(Boomlagoon.JSON.JSONArray json)
		{
			m_data = new System.Collections.Generic.List<JSONData>();
			foreach (Boomlagoon.JSON.JSONValue obj in json) {
				JSONData instance = JSONData.Parse(obj.Obj);
				m_data.Add(instance);
			}
			return;
		}

		public static JSONData ParseStringOne(string jsonString)
		{
			Boomlagoon.JSON.JSONObject obj = (Boomlagoon.JSON.JSONObject)DeserializeString(jsonString);
			return ParseOne(obj);
		}

		public static JSONData ParseOne (Boomlagoon.JSON.JSONObject value)
		{
			JSONData obj = JSONData.Parse(value);
			return obj;
		}

		private static bool IsEmptyObject(Boomlagoon.JSON.JSONValue value) {
			if(value.Type == Boomlagoon.JSON.JSONValueType.Object) {
				Boomlagoon.JSON.JSONObject obj = value.Obj;
				return 0 == System.Linq.Enumerable.Count(System.Linq.Enumerable.Take(obj, 1));
			}

			if(value.Type == Boomlagoon.JSON.JSONValueType.Array) {
				Boomlagoon.JSON.JSONArray obj = value.Array;
				return 0 == obj.Length;
			}
			return false;
		}

		private static int CastInt(Boomlagoon.JSON.JSONValue json) {
			// With no string form the numeric value is used directly, as with 120 giving 120,
			// while the string "120" goes through int.Parse.
			if (json.Str == null) {
				return (int)json.Number;
			}
			return int.Parse(json.Str);
		}

		private static long CastLong(Boomlagoon.JSON.JSONValue json) {
			if (json.Str == null) {
				return (long)json.Number;
			}
			return long.Parse(json.Str);
		}

		private static System.DateTime StringToDateTime(Boomlagoon.JSON.JSONValue json) {
			System.DateTime span = new System.DateTime(1970, 1, 1, 0, 0, 0 , System.DateTimeKind.Utc);
			return span.AddSeconds(CastLong(json));
		}

		private static object DeserializeString(string jsonString) {
			jsonString = jsonString.TrimStart();
			if (jsonString[0] == '[') {
				return Boomlagoon.JSON.JSONArray.Parse(jsonString);
			} else {
				return Boomlagoon.JSON.JSONObject.Parse(jsonString);
			}
		}

		public class JSONData : ApiArrowInterface
		{
			public int recieveMoney;
			public JSONData()
			{
			}

			public static JSONData Parse(Boomlagoon.JSON.JSONObject json)
			{
				if(!IsEmptyObject(json)) {
					JSONData obj = new JSONData();
					obj.Read(json);
					return obj;
				}
				return null;
			}
			public void Read(Boomlagoon.JSON.JSONObject json)
			{
				// This key string must match the payload exactly, as must the one in ToJSONObject
				// below, and changing only one of them breaks the round trip.
				recieveMoney = CastInt(json["recieveMoney"]);
			}

			public Boomlagoon.JSON.JSONObject ToJSONObject () {
				Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject ();
				// The field is written as a number even when it was read from a string, so "50"
				// comes back out as 50.
				json ["recieveMoney"] = recieveMoney;
				return json;
			}
		}
	}
}
