/*
 * Parses the raid-attack response into JSONData records of four integer counts. Text first goes
 * through DeserializeString, which chooses array or object parsing by the first non-blank
 * character. ParseString then fills the m_data list, while ParseStringOne returns one record. Each
 * field is read with CastInt, which accepts a JSON number or a quoted integer, and ToJSONObject
 * writes the same four keys back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
public class ApiArrowRaidAttackReceive 
{
	///<summary>
	///(アロー新WebAPI)
	///領域アタック
	///レシーブ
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
		// Needs text that starts with '['. Text such as "{...}" is parsed as an object and then
		// fails this cast.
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
			// Entries that are {} produce null items in m_data; all other entries become records.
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
		// Numeric values are converted from double by truncation, so 2.5 reads as 2. Quoted values
		// go through int.Parse instead.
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
		// Input " {..." is trimmed to "{..." and routed to object parsing.
		if (jsonString [0] == '[') {
			JSONArray arr = JSONArray.Parse(jsonString);
			return arr;
		} else {
			JSONObject obj = JSONObject.Parse(jsonString);
			return obj;
		}
	}
	
	/// equals  で引く
	public class JSONData : ApiArrowInterface 
	{
		///<summary>
		///アタック報酬（PBなど。42:PBD）
		///</summary>
		public int rewardAttack;
		///<summary>
		///討伐数
		///</summary>
		public int killedNum;
		///<summary>
		///エリア解放前の討伐数
		///</summary>
		public int beforeNum;
		///<summary>
		///エリア解放に必要な全討伐数
		///</summary>
		public int raidReseted;
		
		public JSONData()
		{}

		public static JSONData Parse(JSONObject json)
		{
			// An empty {} yields null; any other object is read by Read.
			if (!ApiArrowRaidAttackReceive.IsEmptyObject(json))
			{
				JSONData one = new JSONData();
				one.Read(json);
				return one;
			}
			return null;
		}
		
		public void Read(JSONObject json)
		{
			// All four keys are read with CastInt, so a record holding "killedNum":"12" reads the
			// same as one holding 12.
			this.rewardAttack = CastInt(json["rewardAttack"]);
			this.killedNum = CastInt(json["killedNum"]);
			this.beforeNum = CastInt(json["beforeNum"]);
			this.raidReseted = CastInt(json["raidReseted"]);
		}

		public JSONObject ToJSONObject()
		{
			var json = new JSONObject();
			// Values are written back as ints, so a count that arrived quoted comes out as a
			// number.
			json["rewardAttack"] = this.rewardAttack;
			json["killedNum"] = this.killedNum;
			json["beforeNum"] = this.beforeNum;
			json["raidReseted"] = this.raidReseted;

			return json;
		}
	}
}
}
