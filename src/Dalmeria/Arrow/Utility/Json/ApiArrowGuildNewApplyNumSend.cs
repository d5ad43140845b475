/*
 * Moves a single guild id between JSON text and a typed record. Array text goes through
 * ParseString and Parse, which build one record per element into the list behind Data.
 * Single-object text goes through ParseStringOne. ToJSONObject writes guildId back under the key
 * Read takes it from, so a record survives a round trip.
 */
namespace Dalmeria.Arrow.Utility.Json
{
	/**
	 *guildId
	 *ギルドID
	 */
	public class ApiArrowGuildNewApplyNumSend
	{	
		public System.Collections.Generic.List<JSONData> m_data;
		public ApiArrowGuildNewApplyNumSend()
		{
		}

		public System.Collections.Generic.List<JSONData> Data {
			get { return m_data;}
		}

		public void ParseString(string jsonString)
		{
			Boomlagoon.JSON.JSONArray obj = (Boomlagoon.JSON.JSONArray)DeserializeString(jsonString);
			this.Parse(obj);
		}

		public void Parse(Boomlagoon.JSON.JSONArray json)
		{
			// Each call starts a new list, so parsing twice leaves only the second array's
			// records.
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
			if (json.Str == null) {
				return (int)json.Number;
			}
			// int.Parse throws FormatException for text that is not a plain integer, such as
			// "12.0", and OverflowException for values beyond int's range.
			return int.Parse(json.Str);
		}

		private static long CastLong(Boomlagoon.JSON.JSONValue json) {
			if (json.Str == null) {
				return (long)json.Number;
			}
			return long.Parse(json.Str);
		}

		private static System.DateTime StringToDateTime(Boomlagoon.JSON.JSONValue json) {
			// Treats the value as whole seconds since the Unix epoch in UTC, so 86400 gives
			// 1970-01-02 00:00:00 UTC, and a string "86400" gives the same through CastLong.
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
			public int guildId;
			public JSONData()
			{
			}

			public static JSONData Parse(Boomlagoon.JSON.JSONObject json)
			{
				// An empty {} returns null, so a caller must check the result before reading
				// guildId.
				if(!IsEmptyObject(json)) {
					JSONData obj = new JSONData();
					obj.Read(json);
					return obj;
				}
				return null;
			}
			public void Read(Boomlagoon.JSON.JSONObject json)
			{
				guildId = CastInt(json["guildId"]);
			}

			public Boomlagoon.JSON.JSONObject ToJSONObject () {
				Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject ();
				json ["guildId"] = guildId;
				return json;
			}
		}
	}
}
