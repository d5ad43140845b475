/*
 * Reads and writes the chat write-message reply: a top-level record with write counts and a list
 * of chat entries. Each entry holds a list of recipients and one optional sub record with int
 * lists and battle details. Parsing runs top down: JSONData.Read fills chatList through
 * JSONDataChatList.Parse, which fills to through JSONDataChatListTo.Parse and sub through
 * JSONDataChatListSub.Parse. ToJSONObject walks the same tree to rebuild the JSON. Every nested
 * type uses the outer class's private static helpers for the emptiness test and number conversion.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json {
public class ApiArrowChatWriteMessageReceive {
	public class JSONData : ApiArrowInterface {
		/// <summary>
		/// Filled by Read in array order. An empty object in the array yields a null element rather
		/// than being skipped.
		/// </summary>
		public List<JSONDataChatList> chatList;
		public int writeNumMax;
		public int writeNum;

		public JSONData () {

		}

		public static JSONData Parse (JSONObject json) {
			if (!IsEmptyObject(json)) {
				JSONData data = new JSONData();
				data.Read(json);
				return data;
			}
			return null;
		}

		public void Read (JSONObject json) {
			chatList = new List<JSONDataChatList>();
			// The list is rebuilt on each Read, so reading into an existing instance replaces its
			// earlier entries.
			foreach (JSONValue jsonValue in json["chatList"].Array) {
				chatList.Add(JSONDataChatList.Parse(jsonValue.Obj));
			}
			writeNumMax =  CastInt(json["writeNumMax"]);
			writeNum =  CastInt(json["writeNum"]);
		}

		public JSONObject ToJSONObject () {
			JSONObject json = new JSONObject();
			// The key is first set to an empty array, and entries are then appended through
			// json["chatList"].Array. An empty list therefore comes out as [] rather than as a
			// missing key.
			json["chatList"] = new JSONArray();
			foreach (JSONDataChatList data in chatList) {
				json["chatList"].Array.Add(data.ToJSONObject());
			}
			json["writeNumMax"] = writeNumMax;
			json["writeNum"] = writeNum;
			return json;
		}

	}

	public class JSONDataChatList : ApiArrowInterface {
		public long userId;
		public int world;
		public int kind;
		public List<JSONDataChatListTo> to;
		public int guild;
		public string message;
		public string link;
		public JSONDataChatListSub sub;
		public int write_time;
		public string name;
		public int icon;
		public int vip;
		public int level;
		public string guildName;

		public JSONDataChatList () {

		}

		public static JSONDataChatList Parse (JSONObject json) {
			if (!IsEmptyObject(json)) {
				JSONDataChatList data = new JSONDataChatList();
				data.Read(json);
				return data;
			}
			return null;
		}

		public void Read (JSONObject json) {
			// CastLong accepts a number or a numeric string. The string path uses Int64.Parse and
			// keeps every digit, while the number path casts the parsed number to long.
			userId =  CastLong(json["userId"]);
			world =  CastInt(json["world"]);
			kind =  CastInt(json["kind"]);
			to = new List<JSONDataChatListTo>();
			// Recipients follow the same rule as chatList: order is kept, and an empty object
			// becomes a null element.
			foreach (JSONValue jsonValue in json["to"].Array) {
				to.Add(JSONDataChatListTo.Parse(jsonValue.Obj));
			}
			guild =  CastInt(json["guild"]);
			message = json["message"].Str;
			link = json["link"].Str;
			// An empty "sub" object gives null here, because Parse returns null for objects with
			// no members.
			sub = JSONDataChatListSub.Parse(json["sub"].Obj);
			write_time =  CastInt(json["write_time"]);
			name = json["name"].Str;
			icon =  CastInt(json["icon"]);
			vip =  CastInt(json["vip"]);
			level =  CastInt(json["level"]);
			guildName = json["guildName"].Str;
		}

		public JSONObject ToJSONObject () {
			JSONObject json = new JSONObject();
			json["userId"] = userId;
			json["world"] = world;
			json["kind"] = kind;
			json["to"] = new JSONArray();
			foreach (JSONDataChatListTo data in to) {
				json["to"].Array.Add(data.ToJSONObject());
			}
			json["guild"] = guild;
			json["message"] = message;
			json["link"] = link;
			// A null sub is written as an empty object, which Read turns back into null. This way
			// a missing sub record survives a round trip.
			json["sub"] = sub != null ? sub.ToJSONObject() : new JSONObject();
			json["write_time"] = write_time;
			json["name"] = name;
			json["icon"] = icon;
			json["vip"] = vip;
			json["level"] = level;
			json["guildName"] = guildName;
			return json;
		}

	}

	public class JSONDataChatListTo : ApiArrowInterface {
		public long userId;
		public string name;
		public int icon;
		public int vip;
		public int level;

		public JSONDataChatListTo () {

		}

		public static JSONDataChatListTo Parse (JSONObject json) {
			if (!IsEmptyObject(json)) {
				JSONDataChatListTo data = new JSONDataChatListTo();
				data.Read(json);
				return data;
			}
			return null;
		}

		public void Read (JSONObject json) {
			userId =  CastLong(json["userId"]);
			name = json["name"].Str;
			icon =  CastInt(json["icon"]);
			vip =  CastInt(json["vip"]);
			level =  CastInt(json["level"]);
		}

		public JSONObject ToJSONObject () {
			JSONObject json = new JSONObject();
			json["userId"] = userId;
			json["name"] = name;
			json["icon"] = icon;
			json["vip"] = vip;
			json["level"] = level;
			return json;
		}

	}

	/// <summary>
	/// Read converts each element of the four int lists with CastInt, and ToJSONObject writes them
	/// back as JSON numbers in the same order.
	/// </summary>
	public class JSONDataChatListSub : ApiArrowInterface {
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

		public JSONDataChatListSub () {

		}

		public static JSONDataChatListSub Parse (JSONObject json) {
			if (!IsEmptyObject(json)) {
				JSONDataChatListSub data = new JSONDataChatListSub();
				data.Read(json);
				return data;
			}
			return null;
		}

		public void Read (JSONObject json) {
			action =  CastInt(json["action"]);
			transactionId = json["transactionId"].Str;
			defenseId =  CastLong(json["defenseId"]);
			kind =  CastInt(json["kind"]);
			unitIds = new List<int>();
			// Elements may be numbers or numeric strings, so [1, 2] and ["1", "2"] both give the
			// list 1, 2.
			foreach (JSONValue jsonValue in json["unitIds"].Array) {
				unitIds.Add(CastInt(jsonValue));
			}
			evolveLvs = new List<int>();
			foreach (JSONValue jsonValue in json["evolveLvs"].Array) {
				evolveLvs.Add(CastInt(jsonValue));
			}
			promoteLvs = new List<int>();
			foreach (JSONValue jsonValue in json["promoteLvs"].Array) {
				promoteLvs.Add(CastInt(jsonValue));
			}
			levels = new List<int>();
			foreach (JSONValue jsonValue in json["levels"].Array) {
				levels.Add(CastInt(jsonValue));
			}
			enemyUserId =  CastLong(json["enemyUserId"]);
			battleStartTime =  CastInt(json["battleStartTime"]);
			stageNo =  CastInt(json["stageNo"]);
			power =  CastInt(json["power"]);
		}

		public JSONObject ToJSONObject () {
			JSONObject json = new JSONObject();
			json["action"] = action;
			json["transactionId"] = transactionId;
			json["defenseId"] = defenseId;
			json["kind"] = kind;
			json["unitIds"] = new JSONArray();
			foreach (int value in unitIds) {
				// Values are written as numbers whatever form they were read in, so a value read
				// from ["5"] comes out as [5].
				json["unitIds"].Array.Add((JSONValue)value);
			}
			json["evolveLvs"] = new JSONArray();
			foreach (int value in evolveLvs) {
				json["evolveLvs"].Array.Add((JSONValue)value);
			}
			json["promoteLvs"] = new JSONArray();
			foreach (int value in promoteLvs) {
				json["promoteLvs"].Array.Add((JSONValue)value);
			}
			json["levels"] = new JSONArray();
			foreach (int value in levels) {
				json["levels"].Array.Add((JSONValue)value);
			}
			json["enemyUserId"] = enemyUserId;
			json["battleStartTime"] = battleStartTime;
			json["stageNo"] = stageNo;
			json["power"] = power;
			return json;
		}

	}

	public List<JSONData> m_data;

	public ApiArrowChatWriteMessageReceive () {
	}

	public List<JSONData> Data {
		get { return m_data; }
	}

	public void ParseString (string jsonString) {
		JSONArray json = (JSONArray)DeserializeString(jsonString);
		Parse(json);
	}

	public void Parse (JSONArray json) {
		// Each call starts a new list, so results from an earlier Parse are dropped. Empty
		// elements are stored as null to keep positions aligned.
		m_data = new List<JSONData>();
		foreach (JSONValue jsonValue in json) {
			JSONData data = JSONData.Parse(jsonValue.Obj);
			m_data.Add(data);
		}
	}

	public static JSONData ParseStringOne (string jsonString) {
		JSONObject json = (JSONObject)DeserializeString(jsonString);
		return ParseOne(json);
	}

	public static JSONData ParseOne (JSONObject value) {
		JSONData data = JSONData.Parse(value);
		return data;
	}

	private static bool IsEmptyObject (JSONValue value) {
		if (value.Type == JSONValueType.Object) {
			JSONObject obj = value.Obj;
			return 0 == Enumerable.Count(Enumerable.Take(obj, 1));
		} else if (value.Type == JSONValueType.Array) {
			JSONArray array = value.Array;
			return 0 == array.Length;
		}
		return false;
	}

	private static int CastInt (JSONValue json) {
		return json.Str == null ? (int)json.Number : Int32.Parse(json.Str);
	}

	private static long CastLong (JSONValue json) {
		return json.Str == null ? (long)json.Number : Int64.Parse(json.Str);
	}

	private static DateTime StringToDateTime (JSONValue json) {
		long sec = CastLong(json);
		DateTime dateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(sec);
		return dateTime;
	}

	private static object DeserializeString (String jsonString) {
		jsonString = jsonString.TrimStart();
		// Leading whitespace was trimmed just before, so "  [1]" still counts as an array.
		// Anything else is handed to JSONObject.Parse.
		if (jsonString [0] == '[') {
			JSONArray json = JSONArray.Parse(jsonString);
			return json;
		} else {
			JSONObject json = JSONObject.Parse(jsonString);
			return json;
		}
	}

}
}
