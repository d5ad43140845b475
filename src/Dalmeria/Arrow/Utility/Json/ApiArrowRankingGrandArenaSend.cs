/*
 * Reads and writes the body of a grand arena ranking request, which carries a single mode number.
 * ParseString expects a JSON array and fills m_data with one JSONData per element. ParseStringOne
 * and ParseOne return a single JSONData from an object. An empty object yields null instead of a
 * model, and ToJSONObject writes mode under the same key that Read takes it from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json {
	public class ApiArrowRankingGrandArenaSend {
		public List<JSONData> m_data;
		public ApiArrowRankingGrandArenaSend() {
		}
		public List<JSONData> Data{
			get {return m_data;}
		}
		public void ParseString(string jsonString)
		{
			JSONArray jsonArray = (JSONArray)DeserializeString(jsonString);
			Parse(jsonArray);
		}
		public void Parse(JSONArray json)
		{
			m_data = new List<JSONData>();
			foreach (JSONValue val in json)
			{
				JSONData buf = JSONData.Parse(val.Obj);
				m_data.Add(buf);
			}
		}
		public static JSONData ParseStringOne(string jsonString) {
			JSONObject jsonObj = (JSONObject)DeserializeString(jsonString);
			return ParseOne(jsonObj);
		}
		public static JSONData ParseOne(JSONObject value) {
			JSONData buf = JSONData.Parse(value);
			return buf;
		}
		private static bool IsEmptyObject(JSONValue value) {
			if (value.Type == JSONValueType.Object){
				JSONObject obj = value.Obj;
				return 0 == obj.Take(1).Count();
			} else {
				if (value.Type == JSONValueType.Array){
					JSONArray array = value.Array;
					return 0 == array.Length;
				}
			}
			return false;
		}
		private static int CastInt(JSONValue json) {
			// Accepts mode either as a JSON number or as a numeric string, so "3" and 3 both give
			// 3.
			return (json.Str != null) ? int.Parse(json.Str) : (int)json.Number;
		}
		private static long CastLong(JSONValue json) {
			return (json.Str != null) ? long.Parse(json.Str) : (long)json.Number;
		}
		private static DateTime StringToDateTime(JSONValue json) {
			return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
		}
		private static object DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart();
			// A leading '[' selects array parsing and everything else is treated as an object. The
			// cast in ParseString or ParseStringOne throws when that choice does not match the
			// method called.
			if (jsonString[0] == '['){
				JSONArray jsonArray = JSONArray.Parse(jsonString);
				return jsonArray;
			}
			JSONObject jsonObj = JSONObject.Parse(jsonString);
			return jsonObj;
		}
		public class JSONData:ApiArrowInterface {
			public int mode;
			public JSONData() {
			}
			public static JSONData Parse(JSONObject json){
				if (IsEmptyObject(json)){
					return null;
				} else {
					JSONData model = new JSONData();
					model.Read(json);
					return model;
				}
			}
			public void Read(JSONObject json)
			{
				// Reads only the mode key; any other keys in the object are ignored.
				this.mode = CastInt(json["mode"]);
			}
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json["mode"] = (double)this.mode;
				return json;
			}
		}
	}
}
