/*
 * Builds and reads the body of a guild ranking request that carries no fields. JSONData.Read takes
 * nothing from its object, and ToJSONObject returns an empty object, so writing any instance gives
 * {}. The shared helpers parse text into an array for ParseString, which fills m_data, or into an
 * object for ParseStringOne.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json {
	public class ApiArrowRankingGuildSend {
		public List<JSONData> m_data;
		public ApiArrowRankingGuildSend() {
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
			// The choice between array and object rests only on the first non-whitespace
			// character.
			if (jsonString[0] == '['){
				JSONArray jsonArray = JSONArray.Parse(jsonString);
				return jsonArray;
			}
			JSONObject jsonObj = JSONObject.Parse(jsonString);
			return jsonObj;
		}
		public class JSONData:ApiArrowInterface {
			public JSONData() {
			}
			public static JSONData Parse(JSONObject json){
				// An empty object gives null, while any object with keys gives a new JSONData even
				// though no key is read. So ParseOne on {} returns null, and the {} that
				// ToJSONObject produces also parses back to null rather than to an instance.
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
			}
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				return json;
			}
		}
	}
}
