/*
 * Reads and writes raid-attack JSON records made of an area number, an order number and a reset
 * count. The shared DeserializeString and Parse helpers build JSONData from text. ToJSONObject
 * emits the same three keys that Read takes, so a parsed record turns back into an object with
 * matching values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
public class ApiArrowRaidAttackSend 
{
	///<summary>
	///(アロー新WebAPI)
	///領域アタック
	///問い合わせ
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
		// The text must begin with '[' after whitespace; object text makes this cast throw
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
			JSONData dat = JSONData.Parse (val.Obj);
			this.m_data.Add (dat);
		}
	}

	///<summary>
	/// 一個パース処理
	///</summary>
	public static JSONData ParseStringOne(string jsonString)
	{
		// Text starting with '[' makes this cast throw, and "{}" returns null.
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
		// With no string present, the double Number is truncated, so 4.7 reads as 4. A quoted
		// value goes through int.Parse.
		if (val.Str == null) return  (int)val.Number; // can not reserve 'int.MaxValue'(long) value
		return int.Parse(json.Str);
	}
	///<summary>
	/// パース中の変換補助メソッド long
	///</summary>
	private static long CastLong(JSONValue json)
	{
		JSONValue val = json;
		// area takes this path, so a quoted area such as "5000000000" parses as a long rather than
		// overflowing an int.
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
		///<summary>
		///アタックする領域
		///</summary>
		public long area;
		///<summary>
		///領域並び番号
		///</summary>
		public int orderNo;
		///<summary>
		///再挑戦選択フラグ(クリア選択に変更のため、1のみ。但し、エリアで外したことで）
		///</summary>
		public int resetNum;
		
		public JSONData()
		{}

		public static JSONData Parse(JSONObject json)
		{
			// An empty {} yields null; any other object goes to Read.
			if (!ApiArrowRaidAttackSend.IsEmptyObject(json))
			{
				JSONData one = new JSONData();
				one.Read(json);
				return one;
			}
			return null;
		}
		
		public void Read(JSONObject json)
		{
			// area is read as a long, while orderNo and resetNum go through CastInt and must fit
			// in an int.
			this.area = CastLong(json["area"]);
			this.orderNo = CastInt(json["orderNo"]);
			this.resetNum = CastInt(json["resetNum"]);
		}

		public JSONObject ToJSONObject()
		{
			var json = new JSONObject();
			// For area 3, orderNo 1 and resetNum 1, this produces
			// {"area":3,"orderNo":1,"resetNum":1}, with area stored as a long value.
			json["area"] = this.area;
			json["orderNo"] = this.orderNo;
			json["resetNum"] = this.resetNum;

			return json;
		}
	}
}
}
