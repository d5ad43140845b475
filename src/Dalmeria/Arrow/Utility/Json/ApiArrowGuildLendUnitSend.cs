/*
 * Turns JSON text holding a guild id and a unit id into typed records and back again. ParseString
 * sends text through DeserializeString, casts the result to an array, and Parse fills the list
 * that Data exposes with one record per element. ParseStringOne and ParseOne build a single record
 * from one object without touching that list. Each record reads both fields through CastInt and
 * writes them out with ToJSONObject under the same keys.
 */
namespace Dalmeria.Arrow.Utility.Json
{
	/**
	 *unitId
	 *ギルドに貸し出している自身のユニットID
	 * 
	 *guildId
	 *ギルドID
	 */
	public class ApiArrowGuildLendUnitSend
	{	
		/// <summary>
		/// Stays null until Parse runs, and each Parse call replaces it with a fresh list rather
		/// than appending to the old one.
		/// </summary>
		public System.Collections.Generic.List<JSONData> m_data;
		public ApiArrowGuildLendUnitSend()
		{
		}

		public System.Collections.Generic.List<JSONData> Data {
			get { return m_data;}
		}

		public void ParseString(string jsonString)
		{
			// After leading whitespace the text must start with '[', otherwise DeserializeString
			// returns an object and this cast throws.
			Boomlagoon.JSON.JSONArray obj = (Boomlagoon.JSON.JSONArray)DeserializeString(jsonString);
			this.Parse(obj);
		}

		public void Parse(Boomlagoon.JSON.JSONArray json)
		{
			m_data = new System.Collections.Generic.List<JSONData>();
			foreach (Boomlagoon.JSON.JSONValue obj in json) {
				// An empty object yields null, which is still added, so the list length always
				// equals the array length.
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
				// Take(obj, 1) stops after the first key, so the check costs the same for any
				// object size.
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
			// An empty or whitespace-only string fails at this index before any JSON parsing
			// starts.
			if (jsonString[0] == '[') {
				return Boomlagoon.JSON.JSONArray.Parse(jsonString);
			} else {
				return Boomlagoon.JSON.JSONObject.Parse(jsonString);
			}
		}

		public class JSONData : ApiArrowInterface
		{
			public int guildId;
			public int unitId;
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
				guildId = CastInt(json["guildId"]);
				unitId = CastInt(json["unitId"]);
			}

			public Boomlagoon.JSON.JSONObject ToJSONObject () {
				Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject ();
				json ["guildId"] = guildId;
				json ["unitId"] = unitId;
				return json;
			}
		}
	}
}
