/*
 * Parses a JSON reply made of a guild status part and a guild user part into a three-level record
 * tree, and can rebuild the JSON from that tree. Array text reaches Parse through ParseString and
 * fills the Data list, while a lone object goes through ParseStringOne. Each top-level JSONData
 * hands its "guildStatus" and "guildUser" sub-objects to the nested types' own Parse methods.
 * Those methods share the outer class's IsEmptyObject, CastInt and CastLong helpers. ToJSONObject
 * walks the same tree downward, so the keys it writes match the ones Read expects.
 */
namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowGuildPermitReceive
	{	
		public System.Collections.Generic.List<JSONData> m_data;
		public ApiArrowGuildPermitReceive()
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
			m_data = new System.Collections.Generic.List<JSONData>();
			foreach (Boomlagoon.JSON.JSONValue obj in json) {
				// Only the .Obj view of each element is used, so every element of the array is
				// expected to be an object.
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
			// Both nested parts pass through this check too, so {} at any level turns into null.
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
			/// Is null when the "guildStatus" sub-object was empty, because the nested Parse
			/// returns null for {}.
			/// </summary>
			public JSONDataGuildStatus guildStatus;
			public JSONDataGuildUser guildUser;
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
				// Each sub-object goes through its own Parse, so an empty {} here leaves the
				// matching field null rather than a record full of zeros.
				guildStatus = JSONDataGuildStatus.Parse(json["guildStatus"].Obj);
				guildUser = JSONDataGuildUser.Parse(json["guildUser"].Obj);
			}

			public Boomlagoon.JSON.JSONObject ToJSONObject () {
				Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject ();
				// Both nested fields must be non-null here, because a part parsed from {} makes
				// the ToJSONObject call on it throw NullReferenceException.
				json ["guildStatus"] = guildStatus.ToJSONObject();
				json ["guildUser"] = guildUser.ToJSONObject();
				return json;
			}
		}
		public class JSONDataGuildStatus : ApiArrowInterface
		{
			/// <summary>
			/// userNum and userMax are read independently, and nothing checks that userNum stays at
			/// or below userMax.
			/// </summary>
			public int userNum;
			public int userMax;
			public JSONDataGuildStatus()
			{
			}

			public static JSONDataGuildStatus Parse(Boomlagoon.JSON.JSONObject json)
			{
				if(!IsEmptyObject(json)) {
					JSONDataGuildStatus obj = new JSONDataGuildStatus();
					obj.Read(json);
					return obj;
				}
				return null;
			}
			public void Read(Boomlagoon.JSON.JSONObject json)
			{
				userNum = CastInt(json["userNum"]);
				userMax = CastInt(json["userMax"]);
			}

			public Boomlagoon.JSON.JSONObject ToJSONObject () {
				Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject ();
				json ["userNum"] = userNum;
				json ["userMax"] = userMax;
				return json;
			}
		}
		public class JSONDataGuildUser : ApiArrowInterface
		{
			/// <summary>
			/// Read through CastLong, unlike the int fields beside it, so ids beyond int's range,
			/// such as 3000000000, are kept intact.
			/// </summary>
			public long id;
			public int avatar;
			public string name;
			public int level;
			public int role;
			public int lastLogin;
			public int point;
			public int raidNum;
			public JSONDataGuildUser()
			{
			}

			public static JSONDataGuildUser Parse(Boomlagoon.JSON.JSONObject json)
			{
				if(!IsEmptyObject(json)) {
					JSONDataGuildUser obj = new JSONDataGuildUser();
					obj.Read(json);
					return obj;
				}
				return null;
			}
			public void Read(Boomlagoon.JSON.JSONObject json)
			{
				id = CastLong(json["id"]);
				avatar = CastInt(json["avatar"]);
				// Taken as the raw string with no numeric conversion, unlike every other field in
				// this record.
				name = json["name"].Str;
				level = CastInt(json["level"]);
				role = CastInt(json["role"]);
				// Goes through CastInt like the counters, so either a number or a numeric string
				// is accepted here.
				lastLogin = CastInt(json["lastLogin"]);
				point = CastInt(json["point"]);
				raidNum = CastInt(json["raidNum"]);
			}

			public Boomlagoon.JSON.JSONObject ToJSONObject () {
				Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject ();
				json ["id"] = id;
				json ["avatar"] = avatar;
				json ["name"] = name;
				json ["level"] = level;
				json ["role"] = role;
				json ["lastLogin"] = lastLogin;
				json ["point"] = point;
				json ["raidNum"] = raidNum;
				return json;
			}
		}
	}
}
