/*
 * Moves chat list data between JSON and typed objects. A JSONData holds a chatList plus
 * writeNumMax and writeNum. Each JSONDataChatList entry holds user fields, a message, a link, a
 * list of JSONDataChatListTo items and one JSONDataChatListSub with four int lists. Text enters
 * through ParseString or ParseStringOne, and DeserializeString picks array or object parsing. At
 * each level, the static Parse returns null for an empty object and otherwise calls Read on a new
 * instance. ToJSONObject reverses the walk and writes every number as a double.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowChatBattleReceive
	{
		/// <summary>
		/// Each Parse call replaces this with a new list, and it is null before the first call.
		/// </summary>
		public List<ApiArrowChatBattleReceive.JSONData> m_data;
		public List<ApiArrowChatBattleReceive.JSONData> Data {
			get {
				return m_data;
			}
		}

		public ApiArrowChatBattleReceive()
		{
		}

		public void ParseString(string jsonString)
		{
			// Requires text whose first non-blank character is '['. An object makes this cast
			// throw InvalidCastException instead.
			JSONArray jsonArray = (JSONArray)DeserializeString(jsonString);
			Parse(jsonArray);
		}
		
		public void Parse(JSONArray json)
		{
			m_data = new List<ApiArrowChatBattleReceive.JSONData>();
			foreach (var val in json) {
				ApiArrowChatBattleReceive.JSONData jSONData = ApiArrowChatBattleReceive.JSONData.Parse (val.Obj);
				m_data.Add (jSONData);
			}
		}

		public static ApiArrowChatBattleReceive.JSONData ParseStringOne(string jsonString)
		{
			JSONObject jsonObject = (JSONObject)DeserializeString(jsonString);
			return ParseOne(jsonObject);
		}

		public static ApiArrowChatBattleReceive.JSONData ParseOne(JSONObject value)
		{
			ApiArrowChatBattleReceive.JSONData jSONData = ApiArrowChatBattleReceive.JSONData.Parse (value);
			return jSONData;
		}

		/// <summary>
		/// Decides when the Parse methods return null: for an object with no members or an array
		/// with no elements. Take(1) looks at no more than one member, so no full count is made.
		/// </summary>
		private static bool IsEmptyObject(JSONValue value)
		{
			if(value.Type == JSONValueType.Object) {
				JSONObject obj = value.Obj;
				return 0 == obj.Take(1).Count<KeyValuePair<string, JSONValue>>();
			}
			if(value.Type == JSONValueType.Array) {
				JSONArray arr = value.Array;
				return 0 == arr.Length;
			}
			return false;
		}

		/// <summary>
		/// Accepts a number or a numeric string. "7" parses to 7, and the number 7.8 is truncated
		/// to 7. A string with non-digit text or outside the int range makes int.Parse throw.
		/// </summary>
		private static int CastInt(JSONValue json)
		{
			JSONValue jsonValue = json;
			string text = jsonValue.Str;
			if (text == null) {
				return (int)jsonValue.Number;
			}
			return int.Parse (jsonValue.Str);
		}

		/// <summary>
		/// Uses the same two paths as CastInt with long, so a numeric string up to
		/// 9223372036854775807 parses exactly.
		/// </summary>
		private static long CastLong(JSONValue json)
		{
			JSONValue jsonValue = json;
			string text = jsonValue.Str;
			if (text == null) {
				return (long)jsonValue.Number;
			}
			return long.Parse (jsonValue.Str);
		}

		private static DateTime StringToDateTime(JSONValue json)
		{
			DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds((double)ApiArrowChatBattleReceive.CastLong(json));
			return dateTime;
		}

		private static object DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart ();
			// Only the first character after leading whitespace is checked. An empty or all-blank
			// string throws IndexOutOfRangeException here.
			if (jsonString [0] == '[') {
				JSONArray jsonArray = JSONArray.Parse (jsonString);
				return jsonArray;
			}
			JSONObject jsonObject = JSONObject.Parse (jsonString);
			return jsonObject;
		}
		
		public class JSONData : ApiArrowInterface
		{
			public List<ApiArrowChatBattleReceive.JSONDataChatList> chatList;
			public int writeNumMax;
			public int writeNum;
			
			public JSONData()
			{
			}

			public static ApiArrowChatBattleReceive.JSONData Parse(JSONObject json)
			{
				if (IsEmptyObject ((JSONValue)json)) {
					return null;
				}
				ApiArrowChatBattleReceive.JSONData jSONData = new ApiArrowChatBattleReceive.JSONData ();
				jSONData.Read (json);
				return jSONData;
			}

			/// <summary>
			/// Reads chatList before the two counts. Empty entry objects become null items, and the
			/// list is created anew, so a repeated Read replaces earlier entries.
			/// </summary>
			public void Read(JSONObject json)
			{
				this.chatList = new List<ApiArrowChatBattleReceive.JSONDataChatList> ();
				foreach (JSONValue val in json["chatList"].Array) 
				{
					this.chatList.Add (ApiArrowChatBattleReceive.JSONDataChatList.Parse (val.Obj));
				}
				this.writeNumMax = ApiArrowChatBattleReceive.CastInt (json ["writeNumMax"]);
				this.writeNum = ApiArrowChatBattleReceive.CastInt (json ["writeNum"]);
			}

			/// <summary>
			/// Every chatList item must be non-null, because each one is written through its own
			/// ToJSONObject.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				JSONObject jsonObject = new JSONObject();
				jsonObject["chatList"] = (JSONValue)new JSONArray();
				foreach (ApiArrowChatBattleReceive.JSONDataChatList val in chatList) {
					jsonObject["chatList"].Array.Add(val.ToJSONObject());
				}
				jsonObject["writeNumMax"] = (JSONValue)(double)this.writeNumMax;
				jsonObject["writeNum"] = (JSONValue)(double)this.writeNum;
				return jsonObject;
			}
		}

		/// <summary>
		/// One chat entry. Its Read and ToJSONObject handle the same fourteen keys in the same
		/// order, and pass the to and sub keys to the nested types.
		/// </summary>
		public class JSONDataChatList : ApiArrowInterface
		{
			public long userId;
			public int world;
			public int kind;
			public List<ApiArrowChatBattleReceive.JSONDataChatListTo> to;
			public int guild;
			public string message;
			public string link;
			public ApiArrowChatBattleReceive.JSONDataChatListSub sub;
			public int write_time;
			public string name;
			public int icon;
			public int vip;
			public int level;
			public string guildName;
			
			public JSONDataChatList()
			{
			}

			public static ApiArrowChatBattleReceive.JSONDataChatList Parse(JSONObject json)
			{
				if (IsEmptyObject ((JSONValue)json)) {
					return null;
				}
				ApiArrowChatBattleReceive.JSONDataChatList jSONData = new ApiArrowChatBattleReceive.JSONDataChatList ();
				jSONData.Read (json);
				return jSONData;
			}

			/// <summary>
			/// Fills the fields in key order and builds the to list anew on each call. String
			/// fields come from Str, which CastInt's null check shows is null for non-string
			/// values, so a key holding a number is stored as null.
			/// </summary>
			public void Read(JSONObject json)
			{
				this.userId = ApiArrowChatBattleReceive.CastLong (json ["userId"]);
				this.world = ApiArrowChatBattleReceive.CastInt (json ["world"]);
				this.kind = ApiArrowChatBattleReceive.CastInt (json ["kind"]);
				this.to = new List<ApiArrowChatBattleReceive.JSONDataChatListTo> ();
				foreach (JSONValue val in json["to"].Array) 
				{
					// An empty recipient object becomes a null entry, which keeps positions
					// aligned with the JSON array.
					this.to.Add (ApiArrowChatBattleReceive.JSONDataChatListTo.Parse (val.Obj));
				}
				this.guild = ApiArrowChatBattleReceive.CastInt (json ["guild"]);
				this.message = json ["message"].Str;
				this.link = json ["link"].Str;
				// An empty "sub" object leaves sub null, and ToJSONObject then writes an empty
				// object back.
				this.sub = ApiArrowChatBattleReceive.JSONDataChatListSub.Parse (json ["sub"].Obj);
				this.write_time = ApiArrowChatBattleReceive.CastInt (json ["write_time"]);
				this.name = json ["name"].Str;
				this.icon = ApiArrowChatBattleReceive.CastInt (json ["icon"]);
				this.vip = ApiArrowChatBattleReceive.CastInt (json ["vip"]);
				this.level = ApiArrowChatBattleReceive.CastInt (json ["level"]);
				this.guildName = json ["guildName"].Str;
			}

			public JSONObject ToJSONObject()
			{
				JSONObject jsonObject = new JSONObject();
				// userId is written as a double, which is exact only up to 2^53
				// (9007199254740992). Larger ids come out rounded.
				jsonObject["userId"] = (JSONValue)(double)this.userId;
				jsonObject["world"] = (JSONValue)(double)this.world;
				jsonObject["kind"] = (JSONValue)(double)this.kind;
				jsonObject["to"] = (JSONValue)new JSONArray();
				// Entries are appended in list order, and each one must be non-null.
				foreach (ApiArrowChatBattleReceive.JSONDataChatListTo val in to) {
					jsonObject["to"].Array.Add(val.ToJSONObject());
				}
				jsonObject["guild"] = (JSONValue)(double)this.guild;
				jsonObject["message"] = (JSONValue)this.message;
				jsonObject["link"] = (JSONValue)this.link;
				// A null sub, parsed from an empty object, is written back as an empty object.
				jsonObject["sub"] = (JSONValue)(sub != null ? sub.ToJSONObject() : new JSONObject());
				jsonObject["write_time"] = (JSONValue)(double)this.write_time;
				jsonObject["name"] = (JSONValue)this.name;
				jsonObject["icon"] = (JSONValue)(double)this.icon;
				jsonObject["vip"] = (JSONValue)(double)this.vip;
				jsonObject["level"] = (JSONValue)(double)this.level;
				jsonObject["guildName"] = (JSONValue)this.guildName;
				return jsonObject;
			}
		}
		
		public class JSONDataChatListTo : ApiArrowInterface
		{
			public long userId;
			public string name;
			public int icon;
			public int vip;
			public int level;
			
			public JSONDataChatListTo()
			{
			}

			public static ApiArrowChatBattleReceive.JSONDataChatListTo Parse(JSONObject json)
			{
				if (IsEmptyObject ((JSONValue)json)) {
					return null;
				}
				ApiArrowChatBattleReceive.JSONDataChatListTo jSONData = new ApiArrowChatBattleReceive.JSONDataChatListTo ();
				jSONData.Read (json);
				return jSONData;
			}

			public void Read(JSONObject json)
			{
				this.userId = ApiArrowChatBattleReceive.CastLong (json ["userId"]);
				this.name = json ["name"].Str;
				this.icon = ApiArrowChatBattleReceive.CastInt (json ["icon"]);
				this.vip = ApiArrowChatBattleReceive.CastInt (json ["vip"]);
				this.level = ApiArrowChatBattleReceive.CastInt (json ["level"]);
			}

			public JSONObject ToJSONObject()
			{
				JSONObject jsonObject = new JSONObject();
				jsonObject["userId"] = (JSONValue)(double)this.userId;
				jsonObject["name"] = (JSONValue)this.name;
				jsonObject["icon"] = (JSONValue)(double)this.icon;
				jsonObject["vip"] = (JSONValue)(double)this.vip;
				jsonObject["level"] = (JSONValue)(double)this.level;
				return jsonObject;
			}
		}
		
		/// <summary>
		/// Fields stored under a chat entry's sub key. It has twelve keys, four of them int arrays,
		/// and reads and writes them in the same order.
		/// </summary>
		public class JSONDataChatListSub : ApiArrowInterface
		{
			public int action;
			public string transactionId;
			public long defenseId;
			public int kind;
			public List<int> unitIds;
			public List<int> evolveLvs;
			public List<int> promoteLvs;
			public List<int> levels;
			public long enemyUserId;
			public int battleStartTime;
			public int stageNo;
			public int power;
			
			public JSONDataChatListSub()
			{
			}

			public static ApiArrowChatBattleReceive.JSONDataChatListSub Parse(JSONObject json)
			{
				if (IsEmptyObject ((JSONValue)json)) {
					return null;
				}
				ApiArrowChatBattleReceive.JSONDataChatListSub jSONData = new ApiArrowChatBattleReceive.JSONDataChatListSub ();
				jSONData.Read (json);
				return jSONData;
			}

			/// <summary>
			/// Each of the four int lists is read on its own, with no check that their lengths
			/// match. Every element goes through CastInt, so the string "12" and the number 12 both
			/// give 12.
			/// </summary>
			public void Read(JSONObject json)
			{
				this.action = ApiArrowChatBattleReceive.CastInt (json ["action"]);
				this.transactionId = json ["transactionId"].Str;
				this.defenseId = ApiArrowChatBattleReceive.CastLong (json ["defenseId"]);
				this.kind = ApiArrowChatBattleReceive.CastInt (json ["kind"]);
				this.unitIds = new List<int> ();
				foreach (JSONValue val in json["unitIds"].Array) 
				{
					this.unitIds.Add (ApiArrowChatBattleReceive.CastInt (val));
				}
				this.evolveLvs = new List<int> ();
				foreach (JSONValue val in json["evolveLvs"].Array) 
				{
					this.evolveLvs.Add (ApiArrowChatBattleReceive.CastInt (val));
				}
				this.promoteLvs = new List<int> ();
				foreach (JSONValue val in json["promoteLvs"].Array) 
				{
					this.promoteLvs.Add (ApiArrowChatBattleReceive.CastInt (val));
				}
				this.levels = new List<int> ();
				foreach (JSONValue val in json["levels"].Array) 
				{
					this.levels.Add (ApiArrowChatBattleReceive.CastInt (val));
				}
				this.enemyUserId = ApiArrowChatBattleReceive.CastLong (json ["enemyUserId"]);
				this.battleStartTime = ApiArrowChatBattleReceive.CastInt (json ["battleStartTime"]);
				this.stageNo = ApiArrowChatBattleReceive.CastInt (json ["stageNo"]);
				this.power = ApiArrowChatBattleReceive.CastInt (json ["power"]);
			}

			public JSONObject ToJSONObject()
			{
				JSONObject jsonObject = new JSONObject();
				jsonObject["action"] = (JSONValue)(double)this.action;
				jsonObject["transactionId"] = (JSONValue)this.transactionId;
				// defenseId is a long written as a double, so values above 2^53 lose exactness, as
				// enemyUserId does further down.
				jsonObject["defenseId"] = (JSONValue)(double)this.defenseId;
				jsonObject["kind"] = (JSONValue)(double)this.kind;
				jsonObject["unitIds"] = (JSONValue)new JSONArray();
				foreach (int val in unitIds) {
					// The int is added as a number, so the next Read takes CastInt's numeric path
					// for it rather than int.Parse.
					jsonObject["unitIds"].Array.Add(val);
				}
				jsonObject["evolveLvs"] = (JSONValue)new JSONArray();
				foreach (int val in evolveLvs) {
					jsonObject["evolveLvs"].Array.Add(val);
				}
				jsonObject["promoteLvs"] = (JSONValue)new JSONArray();
				foreach (int val in promoteLvs) {
					jsonObject["promoteLvs"].Array.Add(val);
				}
				jsonObject["levels"] = (JSONValue)new JSONArray();
				foreach (int val in levels) {
					jsonObject["levels"].Array.Add(val);
				}
				jsonObject["enemyUserId"] = (JSONValue)(double)this.enemyUserId;
				jsonObject["battleStartTime"] = (JSONValue)(double)this.battleStartTime;
				jsonObject["stageNo"] = (JSONValue)(double)this.stageNo;
				jsonObject["power"] = (JSONValue)(double)this.power;
				return jsonObject;
			}
		}
	}
}
