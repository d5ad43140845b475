/*
 * Converts JSON carrying a user id, a world, a guild id and an order number into typed records and
 * back. DeserializeString chooses array or object parsing from the first non-whitespace character.
 * Array text fills the Data list through Parse, one record per element. ParseStringOne returns a
 * single record. Read and ToJSONObject use the same four keys, so values survive a round trip.
 */
namespace Dalmeria.Arrow.Utility.Json
{
	/**
	 *userId
	 *承認するユーザのID
	 * 
	 *world
	 *ワールド数
	 * 
	 *guildId
	 *ギルドID
	 * 
	 *orderNo
	 *メンバーの順番
	 */
	public class ApiArrowGuildPermitSend
	{	
		public System.Collections.Generic.List<JSONData> m_data;
		public ApiArrowGuildPermitSend()
		{
		}

		public System.Collections.Generic.List<JSONData> Data {
			get { return m_data;}
		}

		public void ParseString(string jsonString)
		{
			// Object text reaching this cast throws InvalidCastException, so use ParseStringOne
			// for a single record.
			Boomlagoon.JSON.JSONArray obj = (Boomlagoon.JSON.JSONArray)DeserializeString(jsonString);
			this.Parse(obj);
		}

		public void Parse(Boomlagoon.JSON.JSONArray json)
		{
			m_data = new System.Collections.Generic.List<JSONData>();
			foreach (Boomlagoon.JSON.JSONValue obj in json) {
				JSONData instance = JSONData.Parse(obj.Obj);
				// A null from an empty element is kept, so later code indexing Data must allow for
				// null entries.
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
				// A JSON number is cast from its double form, truncating toward zero, so 2.9
				// becomes 2.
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
			/// <summary>
			/// The only long field here, so CastLong in Read keeps values above int.MaxValue
			/// intact.
			/// </summary>
			public long userId;
			public int world;
			public int guildId;
			public int orderNo;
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
				userId = CastLong(json["userId"]);
				world = CastInt(json["world"]);
				guildId = CastInt(json["guildId"]);
				orderNo = CastInt(json["orderNo"]);
			}

			public Boomlagoon.JSON.JSONObject ToJSONObject () {
				Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject ();
				// Writes the same four keys Read consumes, so ParseOne(x.ToJSONObject())
				// reproduces x's values.
				json ["userId"] = userId;
				json ["world"] = world;
				json ["guildId"] = guildId;
				json ["orderNo"] = orderNo;
				return json;
			}
		}
	}
}
