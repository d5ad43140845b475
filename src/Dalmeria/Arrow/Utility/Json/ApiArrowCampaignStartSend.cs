/*
 * Reads and writes a campaign start request: an id plus a flat list of unit ids. Text goes through
 * DeserializeString to an array or an object, and then JSONData.Parse and Read build the record.
 * ToJSONObject writes it back with every number as a double, and unitIds holds plain numbers
 * rather than nested objects.
 */
using Boomlagoon.JSON;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowCampaignStartSend
	{
		public List<ApiArrowCampaignStartSend.JSONData> m_data;

		public List<ApiArrowCampaignStartSend.JSONData> Data
		{
			get
			{
				return this.m_data;
			}
		}

		public void ParseString(string jsonString)
		{
			JSONArray json = (JSONArray)ApiArrowCampaignStartSend.DeserializeString(jsonString);
			this.Parse(json);
		}

		public void Parse(JSONArray json)
		{
			// A fresh list is made on each call, so lists handed out earlier through Data are left
			// untouched.
			this.m_data = new List<ApiArrowCampaignStartSend.JSONData>();
			foreach (JSONValue current in json)
			{
				ApiArrowCampaignStartSend.JSONData item = ApiArrowCampaignStartSend.JSONData.Parse(current.Obj);
				this.m_data.Add(item);
			}
		}

		public static ApiArrowCampaignStartSend.JSONData ParseStringOne(string jsonString)
		{
			JSONObject value = (JSONObject)ApiArrowCampaignStartSend.DeserializeString(jsonString);
			return ApiArrowCampaignStartSend.ParseOne(value);
		}

		public static ApiArrowCampaignStartSend.JSONData ParseOne(JSONObject value)
		{
			return ApiArrowCampaignStartSend.JSONData.Parse(value);
		}

		private static bool IsEmptyObject(JSONValue value)
		{
			if (value.Type == JSONValueType.Object)
			{
				JSONObject obj = value.Obj;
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
			if (value.Str == null)
			{
				return (long)value.Number;
			}
			return long.Parse(value.Str);
		}

		private static DateTime StringToDateTime(JSONValue json)
		{
			DateTime result = new DateTime(1970, 1, 1).AddSeconds((double)ApiArrowCampaignStartSend.CastLong(json));
			return result;
		}

		private static object DeserializeString(string jsonString)
		{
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
			public long id;

			public List<long> unitIds;

			public static ApiArrowCampaignStartSend.JSONData Parse(JSONObject json)
			{
				// An object with no keys returns null, so {} never produces a record at all.
				if (ApiArrowCampaignStartSend.IsEmptyObject(json))
				{
					return null;
				}
				ApiArrowCampaignStartSend.JSONData data = new ApiArrowCampaignStartSend.JSONData();
				data.Read(json);
				return data;
			}

			public void Read(JSONObject json)
			{
				this.id = ApiArrowCampaignStartSend.CastLong(json["id"]);
				this.unitIds = new List<long>();
				// Elements are converted with CastLong directly, so each may be a JSON number or a
				// numeric string such as "501". A non-numeric string makes long.Parse throw
				// FormatException.
				foreach (JSONValue current in json["unitIds"].Array)
				{
					this.unitIds.Add(ApiArrowCampaignStartSend.CastLong(current));
				}
			}

			public JSONObject ToJSONObject()
			{
				JSONObject jsonObject = new JSONObject();
				jsonObject["id"] = (JSONValue)((double)this.id);
				jsonObject["unitIds"] = new JSONValue(new JSONArray());
				foreach (long current in this.unitIds)
				{
					// Each id is widened to double and written as a bare number, so a list read
					// from strings comes back as numbers: ["501"] becomes [501].
					jsonObject["unitIds"].Array.Add((JSONValue)((double)current));
				}
				return jsonObject;
			}
		}
	}
}
