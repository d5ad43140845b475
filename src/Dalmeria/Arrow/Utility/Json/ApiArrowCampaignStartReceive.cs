/*
 * Reads and writes a campaign start payload as typed records: three numeric totals, a transaction
 * id, a list of battle units each carrying enchant entries, and a list of waves each carrying item
 * entries. ParseString expects a top-level array and fills Data with one JSONData per element,
 * while ParseStringOne expects a single object. Both route text through DeserializeString and then
 * down the nested Parse and Read methods, and ToJSONObject rebuilds the same tree. Every numeric
 * field here is a long, read by CastLong and written back as a double.
 */
using Boomlagoon.JSON;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowCampaignStartReceive
	{
		/// <summary>
		/// Null until Parse runs. Each Parse assigns a new list rather than clearing, so a list
		/// taken earlier through Data is left as it was.
		/// </summary>
		public List<ApiArrowCampaignStartReceive.JSONData> m_data;

		public List<ApiArrowCampaignStartReceive.JSONData> Data
		{
			get
			{
				return this.m_data;
			}
		}

		public void ParseString(string jsonString)
		{
			// The parsed result is cast to JSONArray, so text that begins with '{' parses as an
			// object and then fails the cast with InvalidCastException.
			JSONArray json = (JSONArray)ApiArrowCampaignStartReceive.DeserializeString(jsonString);
			this.Parse(json);
		}

		public void Parse(JSONArray json)
		{
			this.m_data = new List<ApiArrowCampaignStartReceive.JSONData>();
			// Each element is read through current.Obj, and the list keeps the array's order.
			// Elements that are empty objects become null entries.
			foreach (JSONValue current in json)
			{
				ApiArrowCampaignStartReceive.JSONData item = ApiArrowCampaignStartReceive.JSONData.Parse(current.Obj);
				this.m_data.Add(item);
			}
		}

		public static ApiArrowCampaignStartReceive.JSONData ParseStringOne(string jsonString)
		{
			// This mirrors ParseString: text starting with '[' yields a JSONArray and fails the
			// cast to JSONObject.
			JSONObject value = (JSONObject)ApiArrowCampaignStartReceive.DeserializeString(jsonString);
			return ApiArrowCampaignStartReceive.ParseOne(value);
		}

		public static ApiArrowCampaignStartReceive.JSONData ParseOne(JSONObject value)
		{
			return ApiArrowCampaignStartReceive.JSONData.Parse(value);
		}

		private static bool IsEmptyObject(JSONValue value)
		{
			if (value.Type == JSONValueType.Object)
			{
				JSONObject obj = value.Obj;
				// Take(1) inspects at most one pair, so even a large object is checked in constant
				// time. Any value that is neither an object nor an array, such as a number or a
				// string, is never treated as empty.
				return 0 == obj.Take(1).Count<KeyValuePair<string, JSONValue>>();
			}
			if (value.Type == JSONValueType.Array)
			{
				JSONArray array = value.Array;
				return 0 == array.Length;
			}
			return false;
		}

		private static long CastLong(JSONValue json)
		{
			JSONValue value = json;
			// A string like "123" parses exactly through long.Parse. A numeric value passes
			// through a double first, so 12.7 truncates to 12 and integers above 2^53 may already
			// have lost precision.
			if (value.Str == null)
			{
				return (long)value.Number;
			}
			return long.Parse(value.Str);
		}

		private static DateTime StringToDateTime(JSONValue json)
		{
			// Counts seconds from 1970-01-01 and leaves DateTimeKind as Unspecified; for example,
			// 86400 gives 1970-01-02 00:00.
			DateTime result = new DateTime(1970, 1, 1).AddSeconds((double)ApiArrowCampaignStartReceive.CastLong(json));
			return result;
		}

		private static object DeserializeString(string jsonString)
		{
			// TrimStart(null) strips leading whitespace, so "  [1]" is still seen as an array. A
			// null string throws here, and an all-blank one fails on the index below.
			jsonString = jsonString.TrimStart(null);
			if (jsonString[0] == '[')
			{
				JSONArray result = JSONArray.Parse(jsonString);
				return result;
			}
			JSONObject result2 = JSONObject.Parse(jsonString);
			return result2;
		}

		public class JSONData : ApiArrowInterface
		{
			public long teamExp;

			public long heroExp;

			public long money;

			public List<ApiArrowCampaignStartReceive.JSONDataBattleUnits> battleUnits;

			public List<ApiArrowCampaignStartReceive.JSONDataWave> wave;

			public long transactionId;

			public static ApiArrowCampaignStartReceive.JSONData Parse(JSONObject json)
			{
				// An object with no keys returns null rather than a record whose numbers are zero
				// and whose lists are null.
				if (ApiArrowCampaignStartReceive.IsEmptyObject(json))
				{
					return null;
				}
				ApiArrowCampaignStartReceive.JSONData data = new ApiArrowCampaignStartReceive.JSONData();
				data.Read(json);
				return data;
			}

			/// <summary>
			/// Each nested list is rebuilt from scratch, so calling Read twice on the same record
			/// replaces its lists rather than appending to them.
			/// </summary>
			public void Read(JSONObject json)
			{
				this.teamExp = ApiArrowCampaignStartReceive.CastLong(json["teamExp"]);
				this.heroExp = ApiArrowCampaignStartReceive.CastLong(json["heroExp"]);
				this.money = ApiArrowCampaignStartReceive.CastLong(json["money"]);
				this.battleUnits = new List<ApiArrowCampaignStartReceive.JSONDataBattleUnits>();
				foreach (JSONValue current in json["battleUnits"].Array)
				{
					// Each battle unit is parsed recursively with its own enchant list. An empty
					// unit object adds null to battleUnits.
					this.battleUnits.Add(ApiArrowCampaignStartReceive.JSONDataBattleUnits.Parse(current.Obj));
				}
				this.wave = new List<ApiArrowCampaignStartReceive.JSONDataWave>();
				foreach (JSONValue waveValue in json["wave"].Array)
				{
					this.wave.Add(ApiArrowCampaignStartReceive.JSONDataWave.Parse(waveValue.Obj));
				}
				this.transactionId = ApiArrowCampaignStartReceive.CastLong(json["transactionId"]);
			}

			public JSONObject ToJSONObject()
			{
				JSONObject jsonObject = new JSONObject();
				jsonObject["teamExp"] = (JSONValue)((double)this.teamExp);
				jsonObject["heroExp"] = (JSONValue)((double)this.heroExp);
				jsonObject["money"] = (JSONValue)((double)this.money);
				// The empty array is stored first and looked up again by key on each pass, so
				// entries are appended to the array that ends up in the output, in list order.
				jsonObject["battleUnits"] = new JSONValue(new JSONArray());
				foreach (ApiArrowCampaignStartReceive.JSONDataBattleUnits current in this.battleUnits)
				{
					jsonObject["battleUnits"].Array.Add(new JSONValue(current.ToJSONObject()));
				}
				jsonObject["wave"] = new JSONValue(new JSONArray());
				foreach (ApiArrowCampaignStartReceive.JSONDataWave waveData in this.wave)
				{
					jsonObject["wave"].Array.Add(new JSONValue(waveData.ToJSONObject()));
				}
				// transactionId is widened to double like the other longs, so ids above 2^53 do
				// not survive the round trip exactly.
				jsonObject["transactionId"] = (JSONValue)((double)this.transactionId);
				return jsonObject;
			}
		}

		public class JSONDataBattleUnits : ApiArrowInterface
		{
			public long id;

			public List<ApiArrowCampaignStartReceive.JSONDataBattleUnitsEnchant> enchant;

			public static ApiArrowCampaignStartReceive.JSONDataBattleUnits Parse(JSONObject json)
			{
				if (ApiArrowCampaignStartReceive.IsEmptyObject(json))
				{
					return null;
				}
				ApiArrowCampaignStartReceive.JSONDataBattleUnits battleUnit = new ApiArrowCampaignStartReceive.JSONDataBattleUnits();
				battleUnit.Read(json);
				return battleUnit;
			}

			/// <summary>
			/// This mirrors JSONData.Read one level down: an id plus an enchant list whose entries
			/// each hold an id and a num.
			/// </summary>
			public void Read(JSONObject json)
			{
				this.id = ApiArrowCampaignStartReceive.CastLong(json["id"]);
				this.enchant = new List<ApiArrowCampaignStartReceive.JSONDataBattleUnitsEnchant>();
				foreach (JSONValue current in json["enchant"].Array)
				{
					this.enchant.Add(ApiArrowCampaignStartReceive.JSONDataBattleUnitsEnchant.Parse(current.Obj));
				}
			}

			public JSONObject ToJSONObject()
			{
				JSONObject jsonObject = new JSONObject();
				jsonObject["id"] = (JSONValue)((double)this.id);
				jsonObject["enchant"] = new JSONValue(new JSONArray());
				foreach (ApiArrowCampaignStartReceive.JSONDataBattleUnitsEnchant current in this.enchant)
				{
					jsonObject["enchant"].Array.Add(new JSONValue(current.ToJSONObject()));
				}
				return jsonObject;
			}
		}

		public class JSONDataBattleUnitsEnchant : ApiArrowInterface
		{
			public long id;

			public long num;

			public static ApiArrowCampaignStartReceive.JSONDataBattleUnitsEnchant Parse(JSONObject json)
			{
				if (ApiArrowCampaignStartReceive.IsEmptyObject(json))
				{
					return null;
				}
				ApiArrowCampaignStartReceive.JSONDataBattleUnitsEnchant enchantData = new ApiArrowCampaignStartReceive.JSONDataBattleUnitsEnchant();
				enchantData.Read(json);
				return enchantData;
			}

			public void Read(JSONObject json)
			{
				this.id = ApiArrowCampaignStartReceive.CastLong(json["id"]);
				this.num = ApiArrowCampaignStartReceive.CastLong(json["num"]);
			}

			public JSONObject ToJSONObject()
			{
				JSONObject jsonObject = new JSONObject();
				jsonObject["id"] = (JSONValue)((double)this.id);
				jsonObject["num"] = (JSONValue)((double)this.num);
				return jsonObject;
			}
		}

		public class JSONDataWave : ApiArrowInterface
		{
			public long enemyId;

			public List<ApiArrowCampaignStartReceive.JSONDataWaveItems> items;

			public static ApiArrowCampaignStartReceive.JSONDataWave Parse(JSONObject json)
			{
				if (ApiArrowCampaignStartReceive.IsEmptyObject(json))
				{
					return null;
				}
				ApiArrowCampaignStartReceive.JSONDataWave waveData = new ApiArrowCampaignStartReceive.JSONDataWave();
				waveData.Read(json);
				return waveData;
			}

			public void Read(JSONObject json)
			{
				// Each wave names one enemyId and lists its items. Items that are empty objects
				// become null entries.
				this.enemyId = ApiArrowCampaignStartReceive.CastLong(json["enemyId"]);
				this.items = new List<ApiArrowCampaignStartReceive.JSONDataWaveItems>();
				foreach (JSONValue current in json["items"].Array)
				{
					this.items.Add(ApiArrowCampaignStartReceive.JSONDataWaveItems.Parse(current.Obj));
				}
			}

			public JSONObject ToJSONObject()
			{
				JSONObject jsonObject = new JSONObject();
				jsonObject["enemyId"] = (JSONValue)((double)this.enemyId);
				jsonObject["items"] = new JSONValue(new JSONArray());
				foreach (ApiArrowCampaignStartReceive.JSONDataWaveItems current in this.items)
				{
					jsonObject["items"].Array.Add(new JSONValue(current.ToJSONObject()));
				}
				return jsonObject;
			}
		}

		public class JSONDataWaveItems : ApiArrowInterface
		{
			public long id;

			public long num;

			public static ApiArrowCampaignStartReceive.JSONDataWaveItems Parse(JSONObject json)
			{
				if (ApiArrowCampaignStartReceive.IsEmptyObject(json))
				{
					return null;
				}
				ApiArrowCampaignStartReceive.JSONDataWaveItems item = new ApiArrowCampaignStartReceive.JSONDataWaveItems();
				item.Read(json);
				return item;
			}

			public void Read(JSONObject json)
			{
				this.id = ApiArrowCampaignStartReceive.CastLong(json["id"]);
				this.num = ApiArrowCampaignStartReceive.CastLong(json["num"]);
			}

			public JSONObject ToJSONObject()
			{
				JSONObject jsonObject = new JSONObject();
				jsonObject["id"] = (JSONValue)((double)this.id);
				jsonObject["num"] = (JSONValue)((double)this.num);
				return jsonObject;
			}
		}
	}
}
