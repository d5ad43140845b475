/*
 * Moves a finished-battle record between JSON and typed fields: an enemy user id, a transaction
 * id, a start time, a seed, a win value and two lists of unitId/death/damage records. Text passes
 * through DeserializeString and then JSONData.Parse. Its Read fills the scalar fields and hands
 * each array element to JSONDataBattleUnit.Parse or JSONDataWavesPvp.Parse. ToJSONObject walks the
 * same tree back out and writes every number as a double. The nested types share the outer class's
 * private cast helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowChatBattleEndSend
	{
		/// <summary>
		/// This list is null until Parse runs, and each Parse call replaces it with a new list
		/// instead of appending.
		/// </summary>
		public List<ApiArrowChatBattleEndSend.JSONData> m_data;
		public List<ApiArrowChatBattleEndSend.JSONData> Data {
			get {
				return m_data;
			}
		}

		public ApiArrowChatBattleEndSend()
		{
		}

		public void ParseString(string jsonString)
		{
			JSONArray jsonArray = (JSONArray)DeserializeString(jsonString);
			Parse(jsonArray);
		}
		
		public void Parse(JSONArray json)
		{
			m_data = new List<ApiArrowChatBattleEndSend.JSONData>();
			foreach (var val in json) {
				ApiArrowChatBattleEndSend.JSONData jSONData = ApiArrowChatBattleEndSend.JSONData.Parse (val.Obj);
				m_data.Add (jSONData);
			}
		}

		/// <summary>
		/// Expects one JSON object. Text that starts with '[' yields a JSONArray, and this cast
		/// then throws InvalidCastException.
		/// </summary>
		public static ApiArrowChatBattleEndSend.JSONData ParseStringOne(string jsonString)
		{
			JSONObject jsonObject = (JSONObject)DeserializeString(jsonString);
			return ParseOne(jsonObject);
		}

		public static ApiArrowChatBattleEndSend.JSONData ParseOne(JSONObject value)
		{
			ApiArrowChatBattleEndSend.JSONData jSONData = ApiArrowChatBattleEndSend.JSONData.Parse (value);
			return jSONData;
		}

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
		/// A value with no string form is read as a number and truncated toward zero, so 3.9 gives
		/// 3 and -2.5 gives -2. A string such as "42" goes through int.Parse, which throws on
		/// non-digit text or on values outside the int range.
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
		/// Uses the same two paths as CastInt but with long, so a numeric string up to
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
			DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds((double)ApiArrowChatBattleEndSend.CastLong(json));
			return dateTime;
		}

		private static object DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart ();
			if (jsonString [0] == '[') {
				JSONArray jsonArray = JSONArray.Parse (jsonString);
				return jsonArray;
			}
			JSONObject jsonObject = JSONObject.Parse (jsonString);
			return jsonObject;
		}
		
		public class JSONData : ApiArrowInterface
		{
			public long enemyUserId;
			public string transactionId;
			public int battleStartTime;
			public int seed;
			public int win;
			public List<ApiArrowChatBattleEndSend.JSONDataBattleUnit> battleUnit;
			public List<ApiArrowChatBattleEndSend.JSONDataWavesPvp> wavesPvp;
			
			public JSONData()
			{
			}

			public static ApiArrowChatBattleEndSend.JSONData Parse(JSONObject json)
			{
				// An empty object yields null instead of an instance with default fields. Callers
				// such as Parse store that null as it is.
				if (IsEmptyObject ((JSONValue)json)) {
					return null;
				}
				ApiArrowChatBattleEndSend.JSONData jSONData = new ApiArrowChatBattleEndSend.JSONData ();
				jSONData.Read (json);
				return jSONData;
			}

			/// <summary>
			/// Reads keys in a fixed order. Both lists are created anew on each call, so a second
			/// Read replaces their contents instead of appending to them.
			/// </summary>
			public void Read(JSONObject json)
			{
				this.enemyUserId = ApiArrowChatBattleEndSend.CastLong (json ["enemyUserId"]);
				this.transactionId = json ["transactionId"].Str;
				this.battleStartTime = ApiArrowChatBattleEndSend.CastInt (json ["battleStartTime"]);
				this.seed = ApiArrowChatBattleEndSend.CastInt (json ["seed"]);
				this.win = ApiArrowChatBattleEndSend.CastInt (json ["win"]);
				this.battleUnit = new List<ApiArrowChatBattleEndSend.JSONDataBattleUnit> ();
				foreach (JSONValue val in json["battleUnit"].Array) 
				{
					// An empty element object is added as null, which keeps list positions aligned
					// with the JSON array.
					this.battleUnit.Add (ApiArrowChatBattleEndSend.JSONDataBattleUnit.Parse (val.Obj));
				}
				this.wavesPvp = new List<ApiArrowChatBattleEndSend.JSONDataWavesPvp> ();
				foreach (JSONValue val in json["wavesPvp"].Array) 
				{
					this.wavesPvp.Add (ApiArrowChatBattleEndSend.JSONDataWavesPvp.Parse (val.Obj));
				}
			}

			/// <summary>
			/// Both lists must be non-null, and so must each element, because every element is
			/// written through its own ToJSONObject. An instance made with the parameterless
			/// constructor and never read fails here.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				JSONObject jsonObject = new JSONObject();
				// The long is written as a double, which holds integers exactly only up to 2^53.
				// For example, 9007199254740993 is written as 9007199254740992.
				jsonObject["enemyUserId"] = (JSONValue)(double)this.enemyUserId;
				jsonObject["transactionId"] = (JSONValue)this.transactionId;
				jsonObject["battleStartTime"] = (JSONValue)(double)this.battleStartTime;
				jsonObject["seed"] = (JSONValue)(double)this.seed;
				jsonObject["win"] = (JSONValue)(double)this.win;
				// The empty array is stored first and then filled through the indexer, so elements
				// appear in list order.
				jsonObject["battleUnit"] = (JSONValue)new JSONArray();
				foreach (ApiArrowChatBattleEndSend.JSONDataBattleUnit val in battleUnit) {
					jsonObject["battleUnit"].Array.Add(val.ToJSONObject());
				}
				jsonObject["wavesPvp"] = (JSONValue)new JSONArray();
				foreach (ApiArrowChatBattleEndSend.JSONDataWavesPvp val in wavesPvp) {
					jsonObject["wavesPvp"].Array.Add(val.ToJSONObject());
				}
				return jsonObject;
			}
		}

		public class JSONDataBattleUnit : ApiArrowInterface
		{
			public int unitId;
			public int death;
			public int damage;
			
			public JSONDataBattleUnit()
			{
			}

			public static ApiArrowChatBattleEndSend.JSONDataBattleUnit Parse(JSONObject json)
			{
				if (IsEmptyObject ((JSONValue)json)) {
					return null;
				}
				ApiArrowChatBattleEndSend.JSONDataBattleUnit jSONData = new ApiArrowChatBattleEndSend.JSONDataBattleUnit ();
				jSONData.Read (json);
				return jSONData;
			}

			public void Read(JSONObject json)
			{
				this.unitId = ApiArrowChatBattleEndSend.CastInt (json ["unitId"]);
				this.death = ApiArrowChatBattleEndSend.CastInt (json ["death"]);
				this.damage = ApiArrowChatBattleEndSend.CastInt (json ["damage"]);
			}

			public JSONObject ToJSONObject()
			{
				JSONObject jsonObject = new JSONObject();
				jsonObject["unitId"] = (JSONValue)(double)this.unitId;
				jsonObject["death"] = (JSONValue)(double)this.death;
				jsonObject["damage"] = (JSONValue)(double)this.damage;
				return jsonObject;
			}
		}
		
		/// <summary>
		/// Has the same fields and code as JSONDataBattleUnit and is used for the wavesPvp list.
		/// </summary>
		public class JSONDataWavesPvp : ApiArrowInterface
		{
			public int unitId;
			public int death;
			public int damage;
			
			public JSONDataWavesPvp()
			{
			}

			public static ApiArrowChatBattleEndSend.JSONDataWavesPvp Parse(JSONObject json)
			{
				if (IsEmptyObject ((JSONValue)json)) {
					return null;
				}
				ApiArrowChatBattleEndSend.JSONDataWavesPvp jSONData = new ApiArrowChatBattleEndSend.JSONDataWavesPvp ();
				jSONData.Read (json);
				return jSONData;
			}

			public void Read(JSONObject json)
			{
				this.unitId = ApiArrowChatBattleEndSend.CastInt (json ["unitId"]);
				this.death = ApiArrowChatBattleEndSend.CastInt (json ["death"]);
				this.damage = ApiArrowChatBattleEndSend.CastInt (json ["damage"]);
			}

			public JSONObject ToJSONObject()
			{
				JSONObject jsonObject = new JSONObject();
				jsonObject["unitId"] = (JSONValue)(double)this.unitId;
				jsonObject["death"] = (JSONValue)(double)this.death;
				jsonObject["damage"] = (JSONValue)(double)this.damage;
				return jsonObject;
			}
		}
	}
}
