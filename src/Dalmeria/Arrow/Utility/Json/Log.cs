/*
 * Converts JSON text from four cave-related API payloads into typed records, and converts those
 * records back into JSON objects. Each outer class has its own copy of the same helpers.
 * DeserializeString picks an array or an object root. ParseString and Parse fill a list of nested
 * JSONData records, and ParseStringOne and ParseOne return a single record. In the nested classes,
 * the static Parse returns null for an empty object and otherwise calls Read. Read converts fields
 * through CastInt or CastLong, and ToJSONObject writes them back under the same keys. The nested
 * record classes use the helpers of their enclosing class, so each payload stays self-contained.
 */
using System;
using Boomlagoon.JSON;
using System.Linq;
using System.Collections.Generic;
namespace Dalmeria.Arrow.Utility.Json
{
#region ApiArrowCaveLogDetailSend
/// <summary>
/// Payload whose elements each carry only a log id; the outer class owns the list and the parsing
/// helpers, and the nested JSONData describes one element.
/// </summary>
public class ApiArrowCaveLogDetailSend
{
	/// <summary>
	/// Stays null until Parse or ParseString runs; each Parse call replaces it with a fresh list
	/// rather than appending, and Data hands out this same list instance.
	/// </summary>
	public List<JSONData> m_data;
	public List<JSONData> Data { get { return m_data; } }
	public ApiArrowCaveLogDetailSend ()
	{
	}
	public void ParseString (string jsonString)
	{
		// The cast expects the text to start with '['; text whose root is an object comes back as
		// a JSONObject, and this cast then throws InvalidCastException.
		JSONArray jsonArray = (JSONArray)DeserializeString (jsonString);
		                       
		Parse (jsonArray);
	}
	public void Parse (JSONArray json)
	{
		// Elements are read in array order, and an empty object yields a null entry, so list
		// indexes still match array positions: [{"logId":5},{}] gives one record followed by null.
		m_data = new List<JSONData> ();
		foreach (JSONValue value in json)
		{
			var data = JSONData.Parse (value.Obj);
			m_data.Add (data);
		}
	}
	public static JSONData ParseStringOne (string jsonString)
	{
		// Counterpart of ParseString for an object root; text starting with '[' makes this cast
		// throw InvalidCastException.
		JSONObject jsonObject = (JSONObject)DeserializeString (jsonString);
		
		return ParseOne (jsonObject);
	}
	
	public static JSONData ParseOne (JSONObject value)
	{
		var data = JSONData.Parse (value);
		return data;	
	}
	
	// 空かどうかを判断
	private static bool IsEmptyObject (JSONValue value)
	{
				
		if (value.Type == JSONValueType.Object) {
			JSONObject json = value.Obj;
			// Take(1) stops after the first member, so this tests for at least one key without
			// counting them all: {} gives true, and {"a":1} gives false.
			return 0 == json.Take (1).Count ();
		} else if (value.Type == JSONValueType.Array) {
			JSONArray json = value.Array;
			return 0 == json.Length;
		} else {
			// Any value that is neither an object nor an array counts as non-empty.
			return false;
		}
	}
	
	// 数字
	private static int CastInt (JSONValue json)
	{	
		// A value sent as a string is parsed as text, and anything else goes through the numeric
		// cast. Both "42" and 42 give 42, while a non-numeric string such as "abc" makes int.Parse
		// throw FormatException.
		return (null == json.Str) ? (int)json.Number : int.Parse (json.Str);
	}
	private static long CastLong (JSONValue json)
	{	
		return (null == json.Str) ? (long)json.Number : long.Parse (json.Str);
	}	
	private static DateTime StringToDateTime (JSONValue json)
	{	
		// Treats the value as whole seconds since the Unix epoch with Kind set to Utc, so 86400
		// gives exactly one day after the epoch start.
		var date = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds (CastLong (json));
		return date;
	}
	
	private static object DeserializeString (string jsonString)
	{
		// 先頭の空白文字を削除
		jsonString = jsonString.TrimStart ();
		//	falseやnullなどのルートオブジェクトは無い前提
		if (jsonString [0] == '[') {
			JSONArray jsonArray = JSONArray.Parse (jsonString);
			return jsonArray;
		} else {
			JSONObject jsonObject = JSONObject.Parse (jsonString);
			return jsonObject;
		}
	}

	/// <summary>
	/// One element of this payload; it uses CastLong and IsEmptyObject from the enclosing class.
	/// </summary>
	public class JSONData : ApiArrowInterface
	{
		public long logId;
		
		
		public JSONData ()
		{
		}
		
		public static JSONData Parse (JSONObject json)
		{
			// An empty object gives null instead of a record with default fields, so every caller
			// must handle null.
			if (ApiArrowCaveLogDetailSend.IsEmptyObject (json) == false) {
				var data = new JSONData ();	
				data.Read (json);
				return data;
			} else {
				return null;
			}
		}
		
		public void Read (JSONObject json)
		{
			// The id is read as a long, so values beyond the int range survive; ToJSONObject
			// writes it back under the same key, so Read of that output restores it.
			logId = CastLong(json ["logId"]);
		}
		
		public JSONObject ToJSONObject ()
		{
			JSONObject json = new JSONObject ();
			json ["logId"] = logId;
			return json;
		}
	}
}
#endregion

#region ApiArrowCaveLogReceive
/// <summary>
/// Payload whose array elements each hold a "logs" list of finished log entries.
/// </summary>
public class ApiArrowCaveLogReceive
{
	public List<JSONData> m_data;
	public List<JSONData> Data { get { return m_data; } }
	public ApiArrowCaveLogReceive ()
	{
	}
	public void ParseString (string jsonString)
	{
		// Same array-root requirement as the other ParseString methods; an object root fails the
		// cast.
		JSONArray jsonArray = (JSONArray)DeserializeString (jsonString);
		                       
		Parse (jsonArray);
	}
	public void Parse (JSONArray json)
	{
		m_data = new List<JSONData> ();
		foreach (JSONValue value in json)
		{
			var data = JSONData.Parse (value.Obj);
			m_data.Add (data);
		}
	}
	public static JSONData ParseStringOne (string jsonString)
	{
		JSONObject jsonObject = (JSONObject)DeserializeString (jsonString);
		
		return ParseOne (jsonObject);
	}
	
	public static JSONData ParseOne (JSONObject value)
	{
		var data = JSONData.Parse (value);
		return data;	
	}
	
	// 空かどうかを判断
	private static bool IsEmptyObject (JSONValue value)
	{
				
		if (value.Type == JSONValueType.Object) {
			JSONObject json = value.Obj;
			return 0 == json.Take (1).Count ();
		} else if (value.Type == JSONValueType.Array) {
			JSONArray json = value.Array;
			return 0 == json.Length;
		} else {
			return false;
		}
	}
	
	// 数字
	private static int CastInt (JSONValue json)
	{	
		return (null == json.Str) ? (int)json.Number : int.Parse (json.Str);
	}
	private static long CastLong (JSONValue json)
	{	
		return (null == json.Str) ? (long)json.Number : long.Parse (json.Str);
	}	
	private static DateTime StringToDateTime (JSONValue json)
	{	
		var date = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds (CastLong (json));
		return date;
	}
	
	private static object DeserializeString (string jsonString)
	{
		// 先頭の空白文字を削除
		jsonString = jsonString.TrimStart ();
		//	falseやnullなどのルートオブジェクトは無い前提
		if (jsonString [0] == '[') {
			JSONArray jsonArray = JSONArray.Parse (jsonString);
			return jsonArray;
		} else {
			JSONObject jsonObject = JSONObject.Parse (jsonString);
			return jsonObject;
		}
	}

	public class JSONData : ApiArrowInterface
	{
		public List<JSONDataLogs> logs;
		
		
		public JSONData ()
		{
		}
		
		public static JSONData Parse (JSONObject json)
		{
			if (ApiArrowCaveLogReceive.IsEmptyObject (json) == false) {
				var data = new JSONData ();	
				data.Read (json);
				return data;
			} else {
				return null;
			}
		}
		
		public void Read (JSONObject json)
		{
			logs = new List<JSONDataLogs> ();
			// Requires a "logs" key that holds an array; entries keep their order, and empty entry
			// objects become nulls through JSONDataLogs.Parse.
			foreach (JSONValue value in json ["logs"].Array)
			{
				logs.Add (JSONDataLogs.Parse (value.Obj));
			}
		}
		
		public JSONObject ToJSONObject ()
		{
			JSONObject json = new JSONObject ();
			// The empty array is attached first and then filled through the indexer, so entries
			// are appended in list order.
			json ["logs"] = new JSONArray ();
			foreach (var obj in logs)
			{
				json ["logs"].Array.Add (obj.ToJSONObject ());
			}
			return json;
		}
	}
	/// <summary>
	/// One log entry: id is a long, name is text, and every other field is a 32-bit int read
	/// through CastInt.
	/// </summary>
	public class JSONDataLogs : ApiArrowInterface
	{
		public long id;
		public int avatar;
		public int level;
		public string name;
		public int result;
		public int endTime;
		public int kind;
		public int expItemNum;
		public int moneyNum;
		public int gemNum;
		public int reward;
		
		
		public JSONDataLogs ()
		{
		}
		
		public static JSONDataLogs Parse (JSONObject json)
		{
			if (ApiArrowCaveLogReceive.IsEmptyObject (json) == false) {
				var data = new JSONDataLogs ();	
				data.Read (json);
				return data;
			} else {
				return null;
			}
		}
		
		public void Read (JSONObject json)
		{
			id = CastLong(json ["id"]);
			avatar = CastInt(json ["avatar"]);
			level = CastInt(json ["level"]);
			// name is copied as text directly, without the numeric conversion the other fields
			// get.
			name = json ["name"].Str;
			result = CastInt(json ["result"]);
			// endTime is kept as the raw int from CastInt and is not turned into a DateTime here.
			endTime = CastInt(json ["endTime"]);
			kind = CastInt(json ["kind"]);
			expItemNum = CastInt(json ["expItemNum"]);
			moneyNum = CastInt(json ["moneyNum"]);
			gemNum = CastInt(json ["gemNum"]);
			reward = CastInt(json ["reward"]);
		}
		
		public JSONObject ToJSONObject ()
		{
			// Every field is written under the key Read uses, so calling Read on this output
			// restores the same values.
			JSONObject json = new JSONObject ();
			json ["id"] = id;
			json ["avatar"] = avatar;
			json ["level"] = level;
			json ["name"] = name;
			json ["result"] = result;
			json ["endTime"] = endTime;
			json ["kind"] = kind;
			json ["expItemNum"] = expItemNum;
			json ["moneyNum"] = moneyNum;
			json ["gemNum"] = gemNum;
			json ["reward"] = reward;
			return json;
		}
	}
}
#endregion

#region ApiArrowCaveLogSend
/// <summary>
/// Payload whose elements carry no fields; a JSONData here only marks that a non-empty object was
/// present at that position.
/// </summary>
public class ApiArrowCaveLogSend
{
	public List<JSONData> m_data;
	public List<JSONData> Data { get { return m_data; } }
	public ApiArrowCaveLogSend ()
	{
	}
	public void ParseString (string jsonString)
	{
		// An object root fails this cast, as in the other payload classes.
		JSONArray jsonArray = (JSONArray)DeserializeString (jsonString);
		                       
		Parse (jsonArray);
	}
	public void Parse (JSONArray json)
	{
		m_data = new List<JSONData> ();
		foreach (JSONValue value in json)
		{
			var data = JSONData.Parse (value.Obj);
			m_data.Add (data);
		}
	}
	public static JSONData ParseStringOne (string jsonString)
	{
		JSONObject jsonObject = (JSONObject)DeserializeString (jsonString);
		
		return ParseOne (jsonObject);
	}
	
	public static JSONData ParseOne (JSONObject value)
	{
		var data = JSONData.Parse (value);
		return data;	
	}
	
	// 空かどうかを判断
	private static bool IsEmptyObject (JSONValue value)
	{
				
		if (value.Type == JSONValueType.Object) {
			JSONObject json = value.Obj;
			return 0 == json.Take (1).Count ();
		} else if (value.Type == JSONValueType.Array) {
			JSONArray json = value.Array;
			return 0 == json.Length;
		} else {
			return false;
		}
	}
	
	// 数字
	private static int CastInt (JSONValue json)
	{	
		return (null == json.Str) ? (int)json.Number : int.Parse (json.Str);
	}
	private static long CastLong (JSONValue json)
	{	
		return (null == json.Str) ? (long)json.Number : long.Parse (json.Str);
	}	
	private static DateTime StringToDateTime (JSONValue json)
	{	
		var date = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds (CastLong (json));
		return date;
	}
	
	private static object DeserializeString (string jsonString)
	{
		// 先頭の空白文字を削除
		jsonString = jsonString.TrimStart ();
		//	falseやnullなどのルートオブジェクトは無い前提
		if (jsonString [0] == '[') {
			JSONArray jsonArray = JSONArray.Parse (jsonString);
			return jsonArray;
		} else {
			JSONObject jsonObject = JSONObject.Parse (jsonString);
			return jsonObject;
		}
	}

	public class JSONData : ApiArrowInterface
	{
		public JSONData ()
		{
		}
		
		public static JSONData Parse (JSONObject json)
		{
			// Any non-empty object yields a record even though Read copies nothing from it.
			if (ApiArrowCaveLogSend.IsEmptyObject (json) == false) {
				var data = new JSONData ();	
				data.Read (json);
				return data;
			} else {
				return null;
			}
		}
		
		/// <summary>
		/// No fields are read, so every key in the object is ignored.
		/// </summary>
		public void Read (JSONObject json)
		{
		}
		
		public JSONObject ToJSONObject ()
		{
			// Returns an empty object; passing it back through JSONData.Parse gives null, because
			// IsEmptyObject reports it as empty.
			JSONObject json = new JSONObject ();
			return json;
		}
	}
}
#endregion

#region ApiArrowCaveOffenseEndReceive
/// <summary>
/// Payload describing the result of an offense: reward counts, a reward flag, and the state of each
/// user unit.
/// </summary>
public class ApiArrowCaveOffenseEndReceive
{
	public List<JSONData> m_data;
	public List<JSONData> Data { get { return m_data; } }
	public ApiArrowCaveOffenseEndReceive ()
	{
	}
	public void ParseString (string jsonString)
	{
		// The text must have an array root for this cast to succeed.
		JSONArray jsonArray = (JSONArray)DeserializeString (jsonString);
		                       
		Parse (jsonArray);
	}
	public void Parse (JSONArray json)
	{
		m_data = new List<JSONData> ();
		foreach (JSONValue value in json)
		{
			var data = JSONData.Parse (value.Obj);
			m_data.Add (data);
		}
	}
	public static JSONData ParseStringOne (string jsonString)
	{
		JSONObject jsonObject = (JSONObject)DeserializeString (jsonString);
		
		return ParseOne (jsonObject);
	}
	
	public static JSONData ParseOne (JSONObject value)
	{
		var data = JSONData.Parse (value);
		return data;	
	}
	
	// 空かどうかを判断
	private static bool IsEmptyObject (JSONValue value)
	{
				
		if (value.Type == JSONValueType.Object) {
			JSONObject json = value.Obj;
			return 0 == json.Take (1).Count ();
		} else if (value.Type == JSONValueType.Array) {
			JSONArray json = value.Array;
			return 0 == json.Length;
		} else {
			return false;
		}
	}
	
	// 数字
	private static int CastInt (JSONValue json)
	{	
		return (null == json.Str) ? (int)json.Number : int.Parse (json.Str);
	}
	private static long CastLong (JSONValue json)
	{	
		return (null == json.Str) ? (long)json.Number : long.Parse (json.Str);
	}	
	private static DateTime StringToDateTime (JSONValue json)
	{	
		var date = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds (CastLong (json));
		return date;
	}
	
	private static object DeserializeString (string jsonString)
	{
		// 先頭の空白文字を削除
		jsonString = jsonString.TrimStart ();
		//	falseやnullなどのルートオブジェクトは無い前提
		if (jsonString [0] == '[') {
			JSONArray jsonArray = JSONArray.Parse (jsonString);
			return jsonArray;
		} else {
			JSONObject jsonObject = JSONObject.Parse (jsonString);
			return jsonObject;
		}
	}

	public class JSONData : ApiArrowInterface
	{
		public int rewardExpItemNum;
		public int rewardMoneyNum;
		public int rewardFlag;
		public List<JSONDataUserUnits> userUnits;
		
		
		public JSONData ()
		{
		}
		
		public static JSONData Parse (JSONObject json)
		{
			if (ApiArrowCaveOffenseEndReceive.IsEmptyObject (json) == false) {
				var data = new JSONData ();	
				data.Read (json);
				return data;
			} else {
				return null;
			}
		}
		
		public void Read (JSONObject json)
		{
			rewardExpItemNum = CastInt(json ["rewardExpItemNum"]);
			rewardMoneyNum = CastInt(json ["rewardMoneyNum"]);
			// rewardFlag stays an int; it is not converted to a bool.
			rewardFlag = CastInt(json ["rewardFlag"]);
			userUnits = new List<JSONDataUserUnits> ();
			// Requires a "userUnits" key that holds an array; unit order is kept, and empty unit
			// objects become null entries.
			foreach (JSONValue value in json ["userUnits"].Array)
			{
				userUnits.Add (JSONDataUserUnits.Parse (value.Obj));
			}
		}
		
		public JSONObject ToJSONObject ()
		{
			JSONObject json = new JSONObject ();
			json ["rewardExpItemNum"] = rewardExpItemNum;
			json ["rewardMoneyNum"] = rewardMoneyNum;
			json ["rewardFlag"] = rewardFlag;
			// The array is attached before the loop, so each unit object is appended in list
			// order.
			json ["userUnits"] = new JSONArray ();
			foreach (var obj in userUnits)
			{
				json ["userUnits"].Array.Add (obj.ToJSONObject ());
			}
			return json;
		}
	}
	/// <summary>
	/// State of one user unit: six int fields, read and written under identical keys.
	/// </summary>
	public class JSONDataUserUnits : ApiArrowInterface
	{
		public int id;
		public int hitPointRate;
		public int skillPoint;
		public int recoverNum;
		public int battlePower;
		public int state;
		
		
		public JSONDataUserUnits ()
		{
		}
		
		public static JSONDataUserUnits Parse (JSONObject json)
		{
			// As in the other records, an empty unit object returns null instead of a unit with
			// zero fields.
			if (ApiArrowCaveOffenseEndReceive.IsEmptyObject (json) == false) {
				var data = new JSONDataUserUnits ();	
				data.Read (json);
				return data;
			} else {
				return null;
			}
		}
		
		public void Read (JSONObject json)
		{
			// This id is an int, unlike the long id in JSONDataLogs, so a string id beyond the int
			// range makes int.Parse throw OverflowException.
			id = CastInt(json ["id"]);
			hitPointRate = CastInt(json ["hitPointRate"]);
			skillPoint = CastInt(json ["skillPoint"]);
			recoverNum = CastInt(json ["recoverNum"]);
			battlePower = CastInt(json ["battlePower"]);
			state = CastInt(json ["state"]);
		}
		
		public JSONObject ToJSONObject ()
		{
			// Writes the six fields back so that Read on the result restores the same unit.
			JSONObject json = new JSONObject ();
			json ["id"] = id;
			json ["hitPointRate"] = hitPointRate;
			json ["skillPoint"] = skillPoint;
			json ["recoverNum"] = recoverNum;
			json ["battlePower"] = battlePower;
			json ["state"] = state;
			return json;
		}
	}
}
#endregion
}
