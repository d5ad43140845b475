/*
 * Holds the request data for starting a sale. JSONData carries four integers, and ToJSONObject
 * writes them as numbers under the keys os, saleId, eventId and ageKind. The parse methods read
 * that shape back: DeserializeString picks array or object parsing, and JSONData.Parse returns
 * null for {}. Otherwise it calls Read, which converts each key through CastInt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;
namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary>
	/// セール開始の送信情報を作成するクラス
	/// </summary>
	public class ApiArrowSaleBeginSend
	{

		public List<JSONData> m_data;

		public List<JSONData> Data
		{
			get
			{
				return m_data;
			}
		}

		public void ParseString(string jsonString)
		{
			// Object text makes this cast throw InvalidCastException, so use ParseStringOne for a
			// single request object.
			var array = (JSONArray)DeserializeString(jsonString);

			this.Parse(array);
		}

		public void Parse(JSONArray json)
		{

			// Replaced on every call. An {} element adds null, keeping positions aligned with the
			// array.
			this.m_data = new List<JSONData>();

			foreach (var item in json)
			{
				var obj = JSONData.Parse(item.Obj);

				this.m_data.Add(obj);
			}
		}

		public static JSONData ParseStringOne(string jsonString)
		{
			var obj = (JSONObject)DeserializeString(jsonString);

			return ParseOne(obj);
		}

		public static JSONData ParseOne(JSONObject value)
		{
			var data = JSONData.Parse(value);

			return data;

		}


		private static bool IsEmptyObject(JSONValue value)
		{
			if (value.Type == JSONValueType.Object)
			{
				var obj = value.Obj;

				// True only for an object with no keys. Take(1) stops after the first pair.
				return 0 == obj.Take(1).Count();

			}
			else if (value.Type == JSONValueType.Array)
			{
				var array = value.Array;
				return 0 == array.Length;
			}

			return false;

		}

		private static int CastInt(JSONValue json)
		{
			var val = json;

			if (val.Str != null) {
			
				// Accepts quoted numbers, so "2" becomes 2. Non-numeric text makes int.Parse
				// throw.
				return int.Parse(val.Str);
			}

			// The double is truncated toward zero, so 1.7 becomes 1.
			return (int)val.Number;

		}
	
		private static long CastLong(JSONValue json)
		{
			var val = json;

			if (val.Str != null) {
			
				return long.Parse(val.Str);
			}

			return (long)val.Number;

		}

		private static DateTime StringToDateTime(JSONValue json)
		{
			var dateTime = new
				DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
	
			return  dateTime;
		}
		
		private static object DeserializeString(string jsonString){

			jsonString = jsonString.TrimStart();
			// After trimming, '[' selects array parsing and any other first character selects
			// object parsing.
			if (jsonString [0] == '[') {
				
				return JSONArray.Parse (jsonString);
			}

			return JSONObject.Parse (jsonString);

		}


		public class JSONData : ApiArrowInterface
		{
			public int os;// <os>OS (0:不特定 1:Android 2:iOS)</os>
			public int saleId;// <saleId>セールID</saleId>
			public int eventId;// <eventId>イベントID</eventId>
			public int ageKind;// <ageKind>年齢種別</ageKind>

			public static JSONData Parse(JSONObject json)
			{
				if (!IsEmptyObject(json))
				{
					JSONData obj = new JSONData();
					obj.Read(json);
		
					return obj;
				}

				return null;
 			
			}
			
			public void Read(JSONObject json)
			{
				// Because CastInt accepts both 2 and "2", the field reads the same value either
				// way.
				this.os = ApiArrowSaleBeginSend.CastInt(json["os"]);
				this.saleId = ApiArrowSaleBeginSend.CastInt(json["saleId"]);
				this.eventId = ApiArrowSaleBeginSend.CastInt(json["eventId"]);
				this.ageKind = ApiArrowSaleBeginSend.CastInt(json["ageKind"]);
			}

			public JSONObject ToJSONObject() {

				JSONObject json = new JSONObject();
				// Written as JSON numbers, so a value read from "2" goes back out as the number 2.
				json["os"] = this.os;
				json["saleId"] = this.saleId;
				json["eventId"] = this.eventId;
				json["ageKind"] = this.ageKind;


				return json;
			}
		}
		

	}
}
