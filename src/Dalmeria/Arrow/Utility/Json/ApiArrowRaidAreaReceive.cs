/*
 * Turns the JSON text of a raid-area response into typed objects and back again. DeserializeString
 * picks array or object parsing from the first non-blank character. The nested static Parse
 * methods then build a JSONData that holds four counts, a list of area entries (each with a nested
 * chance object) and a list of employ-unit entries. Every number is read through CastInt or
 * CastLong. ParseString fills the instance list m_data from a top-level array, while
 * ParseStringOne returns a single record and leaves instance state alone. Each ToJSONObject writes
 * the same keys back, so a parsed tree can be turned into a JSONObject again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
public class ApiArrowRaidAreaReceive 
{
	///<summary>
	///MyPage/Arrow/RaidArea/Get
	///レシーブ（エリア情報）
	///</summary>
	public List<JSONData> m_data;

	///<summary>
	/// data のプロパティ
	///</summary>
	public List<JSONData> Data {
		get {
			// Null until Parse or ParseString has run. Each of those calls replaces the list
			// rather than adding to it.
			return this.m_data;
		}
	}

	///<summary>
	/// 全パース処理　Listにして返す　[ ] で括られている物
	///</summary>
	public void ParseString(string jsonString)
	{
		// The text must start with '[' after leading whitespace. Object text makes
		// DeserializeString return a JSONObject, and this cast then throws InvalidCastException.
		JSONArray arr = (JSONArray)DeserializeString(jsonString);
		Parse(arr);
	}
	///<summary><ja>
	/// 全パース処理
	///</ja>
	///</summary>
	public void Parse(JSONArray json)
	{
		// A fresh list is made on every call, so parsing twice keeps only the second result.
		this.m_data = new List<JSONData>();


		foreach (JSONValue val in json)
		{
			// An empty object {} yields null here, and the null is still added. Data can therefore
			// hold null entries: for [{}, {...}] the list has two items and the first is null.
			JSONData dat = JSONData.Parse (val.Obj);
			this.m_data.Add (dat);
		}
	}

	///<summary>
	/// 一個パース処理
	///</summary>
	public static JSONData ParseStringOne(string jsonString)
	{
		// Single-object counterpart of ParseString. Text starting with '[' makes this cast throw,
		// and "{}" returns null.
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
		// For an object, Take(1) stops after the first entry, so emptiness is known without
		// walking every key.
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
		
		// Strings, numbers, booleans and null all count as not empty.
		return false;
	}

	///<summary>
	/// パース中の変換補助メソッド int
	///</summary>
	private static int CastInt(JSONValue json)
	{
		JSONValue val = json;
		// When the value has no string, its double Number is truncated toward zero, so 3.9 reads
		// as 3. A quoted value such as "12" goes through int.Parse instead, which throws
		// FormatException on text like "1.5".
		if (val.Str == null) return  (int)val.Number; // can not reserve 'int.MaxValue'(long) value
		return int.Parse(json.Str);
	}
	///<summary>
	/// パース中の変換補助メソッド long
	///</summary>
	private static long CastLong(JSONValue json)
	{
		JSONValue val = json;
		// Same two paths as CastInt but into a long, so numeric or quoted values beyond int range,
		// such as 5000000000, are kept whole.
		if (val.Str == null) return (long)val.Number;
		return long.Parse(json.Str);
	}
	///<summary>
	/// パース中の変換補助メソッド 時間
	///</summary>
	private static DateTime StringToDateTime(JSONValue json) {
		// Treats the value as whole seconds after the 1970 UTC epoch built here. For example,
		// 86400 gives midnight of the following day, with Kind set to Utc.
		DateTime dtime = new DateTime(1970, 1, 1,0,0,0, DateTimeKind.Utc).AddSeconds(CastLong(json));
		return dtime;
	}
	///<summary>
	/// 受けとったデータの 先頭 に [ が有るかどうかでリストか一個かが分かる
	///</summary>
	private static object DeserializeString(string jsonString)
	{
		// Leading whitespace is skipped, so " [..." still counts as an array. A null string throws
		// here, and an empty or all-blank string makes the index on the next line throw
		// IndexOutOfRangeException.
		jsonString = jsonString.TrimStart ();
		if (jsonString [0] == '[') {
			JSONArray arr = JSONArray.Parse(jsonString);
			return arr;
		} else {
			JSONObject obj = JSONObject.Parse(jsonString);
			return obj;
		}
	}
	
	/// equals id で引く
	public class JSONData : ApiArrowInterface 
	{
		///<summary>
		///権限　全データに入っている
		///</summary>
		public int role;
		///<summary>
		///レイド金額
		///</summary>
		public int raidPointSum;
		///<summary>
		///使用ユニット数
		///</summary>
		public int useUnitNum;
		///<summary>
		///使用援助者数
		///</summary>
		public int useEmployNum;
		///<summary>
		///エリア状態
		///</summary>
		public List<JSONDataAreas> areas;
		///<summary>
		///レイド援助者ユニット一覧
		///</summary>
		public List<JSONDataEmployUnits> employUnits;
		
		public JSONData()
		{}

		public static JSONData Parse(JSONObject json)
		{
			// An empty {} yields null rather than an instance with zeroed fields. Any other object
			// is read field by field.
			if (!ApiArrowRaidAreaReceive.IsEmptyObject(json))
			{
				JSONData one = new JSONData();
				one.Read(json);
				return one;
			}
			return null;
		}
		
		public void Read(JSONObject json)
		{
			// Each count may arrive as a JSON number or a quoted integer; CastInt accepts both.
			this.role = CastInt(json["role"]);
			this.raidPointSum = CastInt(json["raidPointSum"]);
			this.useUnitNum = CastInt(json["useUnitNum"]);
			this.useEmployNum = CastInt(json["useEmployNum"]);
			this.areas = new List<JSONDataAreas>();
			// Each area entry is parsed on its own. An entry that is {} leaves a null at that
			// position in the list.
			foreach (JSONValue val in json["areas"].Array)
			{
				this.areas.Add(JSONDataAreas.Parse(val.Obj));
			}
			this.employUnits = new List<JSONDataEmployUnits>();
			foreach (JSONValue val in json["employUnits"].Array)
			{
				this.employUnits.Add(JSONDataEmployUnits.Parse(val.Obj));
			}
		}

		public JSONObject ToJSONObject()
		{
			var json = new JSONObject();
			json["role"] = this.role;
			json["raidPointSum"] = this.raidPointSum;
			json["useUnitNum"] = this.useUnitNum;
			json["useEmployNum"] = this.useEmployNum;
			// The new array is stored first and then filled through json["areas"].Array, so
			// entries land in the stored array. areas must be non-null, which means Read or an
			// assignment has to come first, and a null element makes val.ToJSONObject() throw
			// NullReferenceException.
			json["areas"] = new JSONArray();
			foreach (var val in this.areas)
			{
				json["areas"].Array.Add(val.ToJSONObject());
			}
			json["employUnits"] = new JSONArray();
			foreach (var val in this.employUnits)
			{
				json["employUnits"].Array.Add(val.ToJSONObject());
			}

			return json;
		}
	}
	///<summary>
	/// エリア状態
	/// equals id で引く
	///</summary>
	public class JSONDataAreas : ApiArrowInterface 
	{
		///<summary>
		///エリアID
		///</summary>
		public int id;
		///<summary>
		///オープン可能フラグ
		///</summary>
		public int open;
		///<summary>
		///順調さフラグ
		///</summary>
		public int progress;
		///<summary>
		///チェイサーフラグ
		///</summary>
		public int chaser;
		///<summary>
		///突入回数
		///</summary>
		public int resetNum;
		///<summary>
		///エリア隠しフラグ
		///</summary>
		public int rewardReset;
		///<summary>
		///突入可能回数等
		///</summary>
		public JSONDataAreasChance chance;
		///<summary>
		///クリア条件：金額
		///</summary>
		public int clearMoney;
		///<summary>
		///クリア条件：期限
		///</summary>
		public int clearLimitDate;
		
		public JSONDataAreas()
		{}

		public static JSONDataAreas Parse(JSONObject json)
		{
			if (!ApiArrowRaidAreaReceive.IsEmptyObject(json))
			{
				JSONDataAreas one = new JSONDataAreas();
				one.Read(json);
				return one;
			}
			return null;
		}
		
		public void Read(JSONObject json)
		{
			this.id = CastInt(json["id"]);
			this.open = CastInt(json["open"]);
			this.progress = CastInt(json["progress"]);
			this.chaser = CastInt(json["chaser"]);
			this.resetNum = CastInt(json["resetNum"]);
			this.rewardReset = CastInt(json["rewardReset"]);
			// chance is the only nested object in an area. An empty chance {} leaves it null, and
			// ToJSONObject then throws at this.chance.ToJSONObject().
			this.chance = JSONDataAreasChance.Parse(json["chance"].Obj);
			this.clearMoney = CastInt(json["clearMoney"]);
			this.clearLimitDate = CastInt(json["clearLimitDate"]);
		}

		public JSONObject ToJSONObject()
		{
			var json = new JSONObject();
			json["id"] = this.id;
			json["open"] = this.open;
			json["progress"] = this.progress;
			json["chaser"] = this.chaser;
			json["resetNum"] = this.resetNum;
			json["rewardReset"] = this.rewardReset;
			json["chance"] = this.chance.ToJSONObject();
			json["clearMoney"] = this.clearMoney;
			json["clearLimitDate"] = this.clearLimitDate;

			return json;
		}
	}
	///<summary>
	/// 突入可能回数等
	/// equals  で引く
	///</summary>
	public class JSONDataAreasChance : ApiArrowInterface 
	{
		///<summary>
		///突入可能回数
		///</summary>
		public int num;
		///<summary>
		///突入回数購入に必要なジェム
		///</summary>
		public int buyGem;
		///<summary>
		///突入回数購入必要数
		///</summary>
		public int buyNum;
		///<summary>
		///突入回数購入個数
		///</summary>
		public int buyMax;
		
		public JSONDataAreasChance()
		{}

		public static JSONDataAreasChance Parse(JSONObject json)
		{
			if (!ApiArrowRaidAreaReceive.IsEmptyObject(json))
			{
				JSONDataAreasChance one = new JSONDataAreasChance();
				one.Read(json);
				return one;
			}
			return null;
		}
		
		public void Read(JSONObject json)
		{
			// All four counts go through CastInt, so "3" and 3 both read as 3.
			this.num = CastInt(json["num"]);
			this.buyGem = CastInt(json["buyGem"]);
			this.buyNum = CastInt(json["buyNum"]);
			this.buyMax = CastInt(json["buyMax"]);
		}

		public JSONObject ToJSONObject()
		{
			var json = new JSONObject();
			json["num"] = this.num;
			json["buyGem"] = this.buyGem;
			json["buyNum"] = this.buyNum;
			json["buyMax"] = this.buyMax;

			return json;
		}
	}
	///<summary>
	/// レイド援助者ユニット一覧
	/// equals id で引く
	///</summary>
	public class JSONDataEmployUnits : ApiArrowInterface 
	{
		///<summary>
		///マスターユニットID
		///</summary>
		public int id;
		///<summary>
		///Lv
		///</summary>
		public int level;
		///<summary>
		///進化段階
		///</summary>
		public int evolveLv;
		///<summary>
		///覚醒Lv
		///</summary>
		public int promoteLv;
		///<summary>
		///チームでの並び順
		///</summary>
		public int orderNo;
		///<summary>
		///HP補正値(%)
		///</summary>
		public int hitPointRate;
		///<summary>
		///メダル枚数
		///</summary>
		public int skillPoint;
		///<summary>
		///HP回復ガチャポイント
		///</summary>
		public int recoverNum;
		///<summary>
		///提供者ユーザID
		///</summary>
		public long userId;
		///<summary>
		///提供者の所属WP
		///</summary>
		public int world;
		///<summary>
		///提供者の名前
		///</summary>
		public string name;
		///<summary>
		///使用報酬額
		///</summary>
		public int price;
		///<summary>
		///利用状態
		///</summary>
		public int state;
		///<summary>
		///バトルパワー
		///</summary>
		public int battlePower;
		
		public JSONDataEmployUnits()
		{}

		public static JSONDataEmployUnits Parse(JSONObject json)
		{
			if (!ApiArrowRaidAreaReceive.IsEmptyObject(json))
			{
				JSONDataEmployUnits one = new JSONDataEmployUnits();
				one.Read(json);
				return one;
			}
			return null;
		}
		
		public void Read(JSONObject json)
		{
			this.id = CastInt(json["id"]);
			this.level = CastInt(json["level"]);
			this.evolveLv = CastInt(json["evolveLv"]);
			this.promoteLv = CastInt(json["promoteLv"]);
			this.orderNo = CastInt(json["orderNo"]);
			this.hitPointRate = CastInt(json["hitPointRate"]);
			this.skillPoint = CastInt(json["skillPoint"]);
			this.recoverNum = CastInt(json["recoverNum"]);
			// userId is read as a long while the other unit numbers are read as ints, so ids above
			// int.MaxValue survive. ToJSONObject writes it back as a long.
			this.userId = CastLong(json["userId"]);
			this.world = CastInt(json["world"]);
			// name is taken straight from Str with no conversion, so a value that is not a string
			// leaves it null.
			this.name = json["name"].Str;
			this.price = CastInt(json["price"]);
			this.state = CastInt(json["state"]);
			this.battlePower = CastInt(json["battlePower"]);
		}

		public JSONObject ToJSONObject()
		{
			var json = new JSONObject();
			json["id"] = this.id;
			json["level"] = this.level;
			json["evolveLv"] = this.evolveLv;
			json["promoteLv"] = this.promoteLv;
			json["orderNo"] = this.orderNo;
			json["hitPointRate"] = this.hitPointRate;
			json["skillPoint"] = this.skillPoint;
			json["recoverNum"] = this.recoverNum;
			json["userId"] = this.userId;
			json["world"] = this.world;
			json["name"] = this.name;
			json["price"] = this.price;
			json["state"] = this.state;
			json["battlePower"] = this.battlePower;

			return json;
		}
	}
}
}
