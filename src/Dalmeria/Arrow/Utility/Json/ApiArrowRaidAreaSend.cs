/*
 * Parses JSON text for the raid-area request side using the same array-or-object helpers as the
 * receive classes, but its JSONData carries no fields. DeserializeString picks the parser, and
 * Parse or ParseStringOne builds JSONData values from the result. Whether an object is empty is
 * the only thing its content decides, and ToJSONObject always emits an empty object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
public class ApiArrowRaidAreaSend 
{
	///<summary>
	///MyPage/Arrow/RaidArea/Get
	///レシーブ（取得）
	///</summary>
	public List<JSONData> m_data;

	///<summary>
	/// data のプロパティ
	///</summary>
	public List<JSONData> Data {
		get {
			return this.m_data;
		}
	}

	///<summary>
	/// 全パース処理　Listにして返す　[ ] で括られている物
	///</summary>
	public void ParseString(string jsonString)
	{
		// The text must begin with '[' after whitespace; otherwise this cast throws
		// InvalidCastException.
		JSONArray arr = (JSONArray)DeserializeString(jsonString);
		Parse(arr);
	}
	///<summary><ja>
	/// 全パース処理
	///</ja>
	///</summary>
	public void Parse(JSONArray json)
	{
		this.m_data = new List<JSONData>();


		foreach (JSONValue val in json)
		{
			// Each {} becomes a null entry, and any other object becomes a field-less instance.
			JSONData dat = JSONData.Parse (val.Obj);
			this.m_data.Add (dat);
		}
	}

	///<summary>
	/// 一個パース処理
	///</summary>
	public static JSONData ParseStringOne(string jsonString)
	{
		JSONObject obj = (JSONObject)DeserializeString (jsonString);
		JSONData one = ParseOne (obj);
		return one;
	}
	///<summary>
	/// 一個パース処理
	///</summary>
	public static JSONData ParseOne(JSONObject value)
	{
		JSONData one = JSONData.Parse (value);
		return one;
	}
	
	///<summary>
	/// json にデータが有るかのチェック
	///</summary>
	private static bool IsEmptyObject(JSONValue value)
	{
		if (value.Type == JSONValueType.Object)
		{
			JSONObject obj = value.Obj;
			return 0 == obj.Take(1).Count();
		}
		else if (value.Type == JSONValueType.Array)
		{
			JSONArray arr = value.Array;
			return 0 == arr.Length;
		}
		
		return false;
	}

	///<summary>
	/// パース中の変換補助メソッド int
	///</summary>
	private static int CastInt(JSONValue json)
	{
		JSONValue val = json;
		if (val.Str == null) return  (int)val.Number; // can not reserve 'int.MaxValue'(long) value
		return int.Parse(json.Str);
	}
	///<summary>
	/// パース中の変換補助メソッド long
	///</summary>
	private static long CastLong(JSONValue json)
	{
		JSONValue val = json;
		if (val.Str == null) return (long)val.Number;
		return long.Parse(json.Str);
	}
	///<summary>
	/// パース中の変換補助メソッド 時間
	///</summary>
	private static DateTime StringToDateTime(JSONValue json) {
		DateTime dtime = new DateTime(1970, 1, 1,0,0,0, DateTimeKind.Utc).AddSeconds(CastLong(json));
		return dtime;
	}
	///<summary>
	/// 受けとったデータの 先頭 に [ が有るかどうかでリストか一個かが分かる
	///</summary>
	private static object DeserializeString(string jsonString)
	{
		jsonString = jsonString.TrimStart ();
		// Whitespace has already been trimmed, so only the first real character decides between
		// array and object parsing.
		if (jsonString [0] == '[') {
			JSONArray arr = JSONArray.Parse(jsonString);
			return arr;
		} else {
			JSONObject obj = JSONObject.Parse(jsonString);
			return obj;
		}
	}
	
	/// レスポンスは特に無し
	public class JSONData : ApiArrowInterface 
	{
		
		public JSONData()
		{}

		public static JSONData Parse(JSONObject json)
		{
			// Only emptiness matters here: "{}" gives null, while {"a":1} gives a JSONData with
			// nothing read from it.
			if (!ApiArrowRaidAreaSend.IsEmptyObject(json))
			{
				JSONData one = new JSONData();
				one.Read(json);
				return one;
			}
			return null;
		}
		
		/// <summary>
		/// The body is empty, so every key in the object is ignored.
		/// </summary>
		public void Read(JSONObject json)
		{
		}

		public JSONObject ToJSONObject()
		{
			// Always {}, whatever was parsed. Passing any instance's ToJSONObject() result to
			// ParseOne therefore returns null.
			var json = new JSONObject();

			return json;
		}
	}
}
}
