/*
 * Reads one integer field, newApplyNum, from JSON text into records that can be written back as
 * JSON. DeserializeString picks array or object parsing from the first non-whitespace character.
 * Array text feeds Parse, which fills the list behind Data. A single object goes through
 * ParseStringOne and ParseOne and returns one record without changing that list.
 */
namespace Dalmeria.Arrow.Utility.Json
{
	/**
	 *newApplyNum
	 *ギルドへの参加申請がされている数
	 */
	public class ApiArrowGuildNewApplyNumReceive
	{	
		public System.Collections.Generic.List<JSONData> m_data;
		public ApiArrowGuildNewApplyNumReceive()
		{
		}

		/// <summary>
		/// Returns the same list object as m_data, so callers holding it do not see the new list
		/// that the next Parse call assigns.
		/// </summary>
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
				// Looking at most one key is enough to tell {} apart from a populated object.
				return 0 == System.Linq.Enumerable.Count(System.Linq.Enumerable.Take(obj, 1));
			}

			if(value.Type == Boomlagoon.JSON.JSONValueType.Array) {
				Boomlagoon.JSON.JSONArray obj = value.Array;
				return 0 == obj.Length;
			}
			return false;
		}

		private static int CastInt(Boomlagoon.JSON.JSONValue json) {
			// Accepts the value as a JSON number or as a numeric string, so 5 and "5" both give 5,
			// while a number such as 5.7 is truncated to 5 by the cast.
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
			public int newApplyNum;
			public JSONData()
			{
			}

			public static JSONData Parse(Boomlagoon.JSON.JSONObject json)
			{
				// An empty object maps to null instead of a record with newApplyNum left at 0, so
				// an empty payload stays distinct from a zero count.
				if(!IsEmptyObject(json)) {
					JSONData obj = new JSONData();
					obj.Read(json);
					return obj;
				}
				return null;
			}
			public void Read(Boomlagoon.JSON.JSONObject json)
			{
				newApplyNum = CastInt(json["newApplyNum"]);
			}

			public Boomlagoon.JSON.JSONObject ToJSONObject () {
				Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject ();
				json ["newApplyNum"] = newApplyNum;
				return json;
			}
		}
	}
}
