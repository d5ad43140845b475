/*
 * Reads and writes the arena status response: one entry per element, each with a single stage
 * object, lists of user units, reward entries and last units, and five counters. DeserializeString
 * chooses array or object parsing from the first non-blank character; ParseString fills Data from
 * an array, and ParseStringOne returns a single entry from an object. Parsing descends top-down:
 * each type's static Parse returns null for an empty object and otherwise calls Read, which calls
 * the Parse of the nested types and the shared CastInt and CastLong helpers. ToJSONObject walks
 * the same tree back into objects and arrays under the same keys. The nested classes can reach the
 * root's private static helpers because they are declared inside it.
 */
#region Define
	using Boomlagoon.JSON;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Dalmeria.Arrow.Utility.Json;
#endregion
namespace Dalmeria.Arrow.Utility.Json
{
	#region Root
	// (REQ-CRD-02-01) 闘技場状態取得
	public class ApiArrowCrusadeStatusReceive
	{
		//------------------
		// Member
		//------------------
		public List<JSONData> m_data;		// 0 以上
	
		//------------------
		// 演算子 ゲッター
		//------------------
		public List<JSONData> Data    { get {return m_data;} }

		//------------------
		// パース
		//------------------
		public void ParseString(string jsonString)
		{
			// Only array text gets past this cast; object text makes it throw
			// InvalidCastException, and ParseStringOne is the entry point for that case.
			JSONArray json = (JSONArray)DeserializeString(jsonString);
			Parse(json);
		}

		public void Parse(JSONArray json)
		{
			// Data;
			m_data = new List<JSONData>();
			// Rebuilds Data from scratch in array order; an empty object element becomes a null
			// slot rather than being skipped, so the count of Data matches the array length.
			foreach (JSONValue value in json)
			{
				var v = JSONData.Parse(value.Obj);
				m_data.Add(v);
			}
		}

		//------------------
		// パース(単体)
		//------------------
		public static JSONData ParseStringOne(string jsonString)
		{
			JSONObject json = (JSONObject)DeserializeString(jsonString);
			return ParseOne(json);
		}

		public static JSONData ParseOne(JSONObject value)
		{
			// Returns null when the object has no keys, so callers need to check the result before
			// use.
			var v = JSONData.Parse(value);
			return v;
		}

		//------------------
		// プライベ～ト
		//------------------
		/// <summary>
		/// JSONValueを判定して空であればtrue、それ以外はfalseを返す（文字列指定Objectは想定されない）
		/// </summary>
		/// <param name="value"><see cref="JSONValue"/> 参照先</param>
		/// <returns>判定結果</returns>
		private static bool IsEmptyObject(JSONValue value)
		{
			// Object
			if (value.Type == JSONValueType.Object)
			{
				// Objectから1つ取ってみて0個なら空
				var zero = value.Obj.Take(1).Count() == 0;
				// An object with at least one key counts as non-empty, even when that key holds a
				// null value.
				return zero;
			}

			// Array
			if (value.Type == JSONValueType.Array)
			{
				// Arraylengthが0なら空
				var arr = value.Array;
				var zero = 0 == arr.Length; 
				// Any other value type reaches the final return below and counts as non-empty.
				return zero;
			}

			// それ以外
			return false;
		}
		/// <summary>
		/// When Str is null, the value is taken as a number and truncated toward zero, so 3.7 gives
		/// 3; otherwise the text is parsed, so "12" gives 12 and "1.5" throws FormatException.
		/// </summary>
		private static int    CastInt   (JSONValue json)   { var val = json; string str = val.Str; if (str == null) { return (int)  val.Number; } else {return Int32.Parse(val.Str);} } 
		/// <summary>
		/// Same two paths as CastInt but with 64-bit range; "9000000000" parses here, while CastInt
		/// would throw OverflowException on it.
		/// </summary>
		private static long   CastLong  (JSONValue json)   { var val = json; string str = val.Str; if (str == null) { return (long) val.Number; } else {return Int64.Parse(val.Str);} }
			
		/// <summary>
		/// Treats the value as whole seconds after midnight UTC at the Unix epoch; 3600 gives one
		/// hour past it, and the result carries DateTimeKind.Utc.
		/// </summary>
		private static DateTime StringToDateTime(JSONValue json) { var unixTime = CastLong(json); var t = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixTime); return t; }

		private static object DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart();
			// The choice rests only on the first non-blank character: '[' means array, and
			// anything else, malformed text included, is handed to object parsing; a blank string
			// throws here because index 0 does not exist.
			if (jsonString[0] == '[')
			{
				// []から始まるならArray
				var json = JSONArray.Parse(jsonString);
				return json;
			}
			else{
				// {から始まるならObject
				var json = JSONObject.Parse(jsonString);
				return json;
			}
		}
	#endregion
	#region JSON
		//---------------------------------------------
		// JSONData
		//---------------------------------------------
		public class JSONData : ApiArrowInterface
		{
			// Member
			// 闘技場ステージ情報
			public JSONDataCrusadeStages crusadeStages;
			// ユーザ編成ユニット情報
			public List<JSONDataUserUnits> userUnits;
			// 報酬日情報
			public List<JSONDataCrusadeRewards> crusadeRewards;
			// 前回の参加メンバー
			public List<JSONDataLastUnits> lastUnits;
			// リセット回数
			public int resetNum;
			// 難易度
			public int difficulty;
			// 現在の報酬インデックス
			public int rewardNo;
			// リセット可能回数
			public int reset;
			// クリア回数
			public int clear;

			//---------------
			// パース
			//---------------
			/// <summary>
			/// JSON文字列からParse
			/// </summary>
			/// <param name="json">JSON文字列</param>
			/// <returns>JSONDataのインスタンス（不正なデータ時はnull）</returns>
			public static JSONData Parse(JSONObject json)
			{
				// 空ならNull
				var isEmpty = IsEmptyObject(json);
				if (isEmpty){return null;}

				// The instance is created only after the emptiness check, so "{}" never reaches
				// Read.
				JSONData item = new JSONData();
				item.Read(json);
				return item;
			}

			/// <summary>
			/// パース時にjsonから型再帰
			/// </summary>
			/// <param name="json">JSON文字列</param>
			public void Read(JSONObject json)
			{
				// 闘技場ステージ情報
				crusadeStages = JSONDataCrusadeStages.Parse(json["crusadeStages"].Obj);
				// ユーザ編成ユニット情報
				userUnits = new List<JSONDataUserUnits>();
				// crusadeStages, parsed just above, is null when the response carries an empty
				// object for it; the lists below keep array order and hold null for empty
				// elements.
				foreach(var value in json["userUnits"].Array) {
					userUnits.Add(JSONDataUserUnits.Parse(value.Obj));
				}
				// 報酬日情報
				crusadeRewards = new List<JSONDataCrusadeRewards>();
				// Reward entries recurse one level further, each parsing its own items list.
				foreach(var value in json["crusadeRewards"].Array) {
					crusadeRewards.Add(JSONDataCrusadeRewards.Parse(value.Obj));
				}
				// 前回の参加メンバー
				lastUnits = new List<JSONDataLastUnits>();
				// The lists are filled before the counters, so a bad counter value throws after
				// the lists are built; the exception then leaves Parse, and the half-filled item
				// is never returned.
				foreach(var value in json["lastUnits"].Array) {
					lastUnits.Add(JSONDataLastUnits.Parse(value.Obj));
				}
				// リセット回数
				resetNum     = CastInt(json["resetNum"]);
				// 難易度
				difficulty   = CastInt(json["difficulty"]);
				// 現在の報酬インデックス
				rewardNo     = CastInt(json["rewardNo"]);
				// リセット可能回数
				reset        = CastInt(json["reset"]);
				// クリア回数
				clear        = CastInt(json["clear"]);
			}

            /// <summary>
            /// Writes the same key names Read expects, so the output can be fed back through Parse.
            /// crusadeStages must be non-null, or the first call below throws
            /// NullReferenceException, and the three lists must be non-null with no null entries.
            /// </summary>
            public JSONObject ToJSONObject() {
                JSONObject json = new JSONObject();
				// 闘技場ステージ情報
				json["crusadeStages"] = crusadeStages.ToJSONObject();
				// ユーザ編成ユニット情報
				json["userUnits"] = new JSONArray();
				foreach (var value in this.userUnits) {
					// Elements go into the array stored under the key just above, reached again
					// through the indexer.
					json["userUnits"].Array.Add(value.ToJSONObject());
				}
				// 報酬日情報
				json["crusadeRewards"] = new JSONArray();
				foreach (var value in this.crusadeRewards) {
					json["crusadeRewards"].Array.Add(value.ToJSONObject());
				}
				// 前回の参加メンバー
				json["lastUnits"] = new JSONArray();
				foreach (var value in this.lastUnits) {
					json["lastUnits"].Array.Add(value.ToJSONObject());
				}
				// リセット回数
				json["resetNum"] = resetNum;
				// 難易度
				json["difficulty"] = difficulty;
				// 現在の報酬インデックス
				json["rewardNo"] = rewardNo;
				// リセット可能回数
				json["reset"] = reset;
				// クリア回数
				json["clear"] = clear;
                return json;
            }
        }
		//---------------------------------------------
		// JSONDataCrusadeStages
		//---------------------------------------------
		public class JSONDataCrusadeStages : ApiArrowInterface
		{
			// Member
			// 戦闘ID
			public long battleId;
			// 名前
			public string name;
			// 使用ユニット情報ID
			public int avatar;
			// レベル
			public int level;
			// 総合力
			public int power;
			// ギルド名
			public string guildName;
			// ウェーブ別戦闘結果情報
			public List<JSONDataCrusadeStagesWavesPvpStatus> wavesPvpStatus;

			//---------------
			// パース
			//---------------
			/// <summary>
			/// JSON文字列からParse
			/// </summary>
			/// <param name="json">JSON文字列</param>
			/// <returns>JSONDataのインスタンス（不正なデータ時はnull）</returns>
			public static JSONDataCrusadeStages Parse(JSONObject json)
			{
				// 空ならNull
				var isEmpty = IsEmptyObject(json);
				// An empty stage object ends here as null, which leaves JSONData.crusadeStages
				// null.
				if (isEmpty){return null;}

				JSONDataCrusadeStages item = new JSONDataCrusadeStages();
				item.Read(json);
				return item;
			}

			/// <summary>
			/// パース時にjsonから型再帰
			/// </summary>
			/// <param name="json">JSON文字列</param>
			public void Read(JSONObject json)
			{
				// 戦闘ID
				battleId      = CastLong(json["battleId"]);
				// 名前
				name          = json["name"].Str;
				// 使用ユニット情報ID
				avatar        = CastInt (json["avatar"]);
				// レベル
				level         = CastInt (json["level"]);
				// 総合力
				power         = CastInt (json["power"]);
				// ギルド名
				guildName     = json["guildName"].Str;
				// ウェーブ別戦闘結果情報
				wavesPvpStatus = new List<JSONDataCrusadeStagesWavesPvpStatus>();
				// name and guildName above skip the cast helpers and take Str directly, so those
				// keys are expected to hold strings, unlike the numeric fields, which also accept
				// digit strings.
				foreach(var value in json["wavesPvpStatus"].Array) {
					wavesPvpStatus.Add(JSONDataCrusadeStagesWavesPvpStatus.Parse(value.Obj));
				}
			}

            public JSONObject ToJSONObject() {
                JSONObject json = new JSONObject();
				// 戦闘ID
				json["battleId"] = battleId;
				// 名前
				json["name"] = name;
				// 使用ユニット情報ID
				json["avatar"] = avatar;
				// レベル
				json["level"] = level;
				// 総合力
				json["power"] = power;
				// ギルド名
				json["guildName"] = guildName;
				// ウェーブ別戦闘結果情報
				json["wavesPvpStatus"] = new JSONArray();
				// Wave entries are written in list order; a null entry in the list throws here.
				foreach (var value in this.wavesPvpStatus) {
					json["wavesPvpStatus"].Array.Add(value.ToJSONObject());
				}
                return json;
            }
        }
		//---------------------------------------------
		// JSONDataCrusadeStagesWavesPvpStatus
		//---------------------------------------------
		public class JSONDataCrusadeStagesWavesPvpStatus : ApiArrowInterface
		{
			// Member
			// 編成ユニット情報ID
			public int id;
			// 編成ユニットレベル
			public int level;
			// 進化レベル
			public int evolveLv;
			// 育成レベル
			public int promoteLv;
			// 並び順番号
			public int orderNo;
			// HP残り割合
			public int hitPointRate;
			// スキルポイント
			public int skillPoint;

			//---------------
			// パース
			//---------------
			/// <summary>
			/// JSON文字列からParse
			/// </summary>
			/// <param name="json">JSON文字列</param>
			/// <returns>JSONDataのインスタンス（不正なデータ時はnull）</returns>
			public static JSONDataCrusadeStagesWavesPvpStatus Parse(JSONObject json)
			{
				// 空ならNull
				var isEmpty = IsEmptyObject(json);
				if (isEmpty){return null;}

				// Read below takes all seven fields through CastInt, so each may arrive as a JSON
				// number or as a digit string.
				JSONDataCrusadeStagesWavesPvpStatus item = new JSONDataCrusadeStagesWavesPvpStatus();
				item.Read(json);
				return item;
			}

			/// <summary>
			/// パース時にjsonから型再帰
			/// </summary>
			/// <param name="json">JSON文字列</param>
			public void Read(JSONObject json)
			{
				// 編成ユニット情報ID
				id         = CastInt(json["id"]);
				// 編成ユニットレベル
				level      = CastInt(json["level"]);
				// 進化レベル
				evolveLv   = CastInt(json["evolveLv"]);
				// 育成レベル
				promoteLv  = CastInt(json["promoteLv"]);
				// 並び順番号
				orderNo    = CastInt(json["orderNo"]);
				// HP残り割合
				hitPointRate = CastInt(json["hitPointRate"]);
				// スキルポイント
				skillPoint = CastInt(json["skillPoint"]);
			}

            /// <summary>
            /// Every field is written as a number, even one that arrived as a string.
            /// </summary>
            public JSONObject ToJSONObject() {
                JSONObject json = new JSONObject();
				// 編成ユニット情報ID
				json["id"] = id;
				// 編成ユニットレベル
				json["level"] = level;
				// 進化レベル
				json["evolveLv"] = evolveLv;
				// 育成レベル
				json["promoteLv"] = promoteLv;
				// 並び順番号
				json["orderNo"] = orderNo;
				// HP残り割合
				json["hitPointRate"] = hitPointRate;
				// スキルポイント
				json["skillPoint"] = skillPoint;
                return json;
            }
        }
		//---------------------------------------------
		// JSONDataUserUnits
		//---------------------------------------------
		public class JSONDataUserUnits : ApiArrowInterface
		{
			// Member
			// 編成ユニット情報ID
			public int id;
			// HP残り割合
			public int hitPointRate;
			// スキルポイント
			public int skillPoint;
			// 回復数
			public int recoverNum;
			// 戦力
			public int battlePower;

			//---------------
			// パース
			//---------------
			/// <summary>
			/// JSON文字列からParse
			/// </summary>
			/// <param name="json">JSON文字列</param>
			/// <returns>JSONDataのインスタンス（不正なデータ時はnull）</returns>
			public static JSONDataUserUnits Parse(JSONObject json)
			{
				// 空ならNull
				var isEmpty = IsEmptyObject(json);
				if (isEmpty){return null;}

				// All five fields, battlePower included, go through CastInt; a string holding a
				// value beyond the 32-bit range throws OverflowException.
				JSONDataUserUnits item = new JSONDataUserUnits();
				item.Read(json);
				return item;
			}

			/// <summary>
			/// パース時にjsonから型再帰
			/// </summary>
			/// <param name="json">JSON文字列</param>
			public void Read(JSONObject json)
			{
				// 編成ユニット情報ID
				id        = CastInt(json["id"]);
				// HP残り割合
				hitPointRate   = CastInt(json["hitPointRate"]);
				// スキルポイント
				skillPoint = CastInt(json["skillPoint"]);
				// 回復数
				recoverNum = CastInt(json["recoverNum"]);
				// 戦力
				battlePower     = CastInt(json["battlePower"]);
			}

            /// <summary>
            /// Writes the same five keys Read consumes, so a parsed unit round-trips with the same
            /// numbers.
            /// </summary>
            public JSONObject ToJSONObject() {
                JSONObject json = new JSONObject();
				// 編成ユニット情報ID
				json["id"] = id;
				// HP残り割合
				json["hitPointRate"] = hitPointRate;
				// スキルポイント
				json["skillPoint"] = skillPoint;
				// 回復数
				json["recoverNum"] = recoverNum;
				// 戦力
				json["battlePower"] = battlePower;
                return json;
            }
        }
		//---------------------------------------------
		// JSONDataCrusadeRewards
		//---------------------------------------------
		public class JSONDataCrusadeRewards : ApiArrowInterface
		{
			// Member
			// 報酬アイテム
			public List<JSONDataCrusadeRewardsItems> items;
			// 獲得金額
			public int money;
			// 闘技場獲得金額
			public int moneyCrusade;

			//---------------
			// パース
			//---------------
			/// <summary>
			/// JSON文字列からParse
			/// </summary>
			/// <param name="json">JSON文字列</param>
			/// <returns>JSONDataのインスタンス（不正なデータ時はnull）</returns>
			public static JSONDataCrusadeRewards Parse(JSONObject json)
			{
				// 空ならNull
				var isEmpty = IsEmptyObject(json);
				if (isEmpty){return null;}

				// A reward with an empty items array still becomes an instance with an empty items
				// list; only a reward object that is itself empty turns into null.
				JSONDataCrusadeRewards item = new JSONDataCrusadeRewards();
				item.Read(json);
				return item;
			}

			/// <summary>
			/// パース時にjsonから型再帰
			/// </summary>
			/// <param name="json">JSON文字列</param>
			public void Read(JSONObject json)
			{
				// 報酬アイテム
				items = new List<JSONDataCrusadeRewardsItems>();
				foreach(var value in json["items"].Array) {
					items.Add(JSONDataCrusadeRewardsItems.Parse(value.Obj));
				}
				// 獲得金額
				money        = CastInt(json["money"]);
				// 闘技場獲得金額
				moneyCrusade = CastInt(json["moneyCrusade"]);
			}

            public JSONObject ToJSONObject() {
                JSONObject json = new JSONObject();
				// 報酬アイテム
				json["items"] = new JSONArray();
				// items must be non-null, so this runs only on an instance that went through Read
				// or had the list assigned.
				foreach (var value in this.items) {
					json["items"].Array.Add(value.ToJSONObject());
				}
				// 獲得金額
				json["money"] = money;
				// 闘技場獲得金額
				json["moneyCrusade"] = moneyCrusade;
                return json;
            }
        }
		//---------------------------------------------
		// JSONDataCrusadeRewardsItems
		//---------------------------------------------
		public class JSONDataCrusadeRewardsItems : ApiArrowInterface
		{
			// Member
			// アイテムID
			public int id;
			// アイテム数
			public int num;

			//---------------
			// パース
			//---------------
			/// <summary>
			/// JSON文字列からParse
			/// </summary>
			/// <param name="json">JSON文字列</param>
			/// <returns>JSONDataのインスタンス（不正なデータ時はnull）</returns>
			public static JSONDataCrusadeRewardsItems Parse(JSONObject json)
			{
				// 空ならNull
				var isEmpty = IsEmptyObject(json);
				if (isEmpty){return null;}

				// "{}" gives null, while {"id":5,"num":"3"} gives id 5 and num 3, the string
				// taking the Int32.Parse path.
				JSONDataCrusadeRewardsItems item = new JSONDataCrusadeRewardsItems();
				item.Read(json);
				return item;
			}

			/// <summary>
			/// パース時にjsonから型再帰
			/// </summary>
			/// <param name="json">JSON文字列</param>
			public void Read(JSONObject json)
			{
				// アイテムID
				id     = CastInt(json["id"]);
				// アイテム数
				num    = CastInt(json["num"]);
			}

            public JSONObject ToJSONObject() {
                JSONObject json = new JSONObject();
				// アイテムID
				json["id"] = id;
				// アイテム数
				json["num"] = num;
                return json;
            }
        }
		//---------------------------------------------
		// JSONDataLastUnits
		//---------------------------------------------
		public class JSONDataLastUnits : ApiArrowInterface
		{
			// Member
			// 編成ユニット情報ID
			public int id;
			// ユーザID
			public long eUserId;
			// グループID
			public int eWorld;

			//---------------
			// パース
			//---------------
			/// <summary>
			/// JSON文字列からParse
			/// </summary>
			/// <param name="json">JSON文字列</param>
			/// <returns>JSONDataのインスタンス（不正なデータ時はnull）</returns>
			public static JSONDataLastUnits Parse(JSONObject json)
			{
				// 空ならNull
				var isEmpty = IsEmptyObject(json);
				if (isEmpty){return null;}

				// Same shape as the unit entries of the start request: id and eWorld are 32-bit,
				// and eUserId is 64-bit through CastLong.
				JSONDataLastUnits item = new JSONDataLastUnits();
				item.Read(json);
				return item;
			}

			/// <summary>
			/// パース時にjsonから型再帰
			/// </summary>
			/// <param name="json">JSON文字列</param>
			public void Read(JSONObject json)
			{
				// 編成ユニット情報ID
				id     = CastInt (json["id"]);
				// ユーザID
				eUserId   = CastLong(json["eUserId"]);
				// グループID
				eWorld = CastInt (json["eWorld"]);
			}

            /// <summary>
            /// eUserId is written from the long field, so a value read from a string such as
            /// "12345678901" comes back out as a number.
            /// </summary>
            public JSONObject ToJSONObject() {
                JSONObject json = new JSONObject();
				// 編成ユニット情報ID
				json["id"] = id;
				// ユーザID
				json["eUserId"] = eUserId;
				// グループID
				json["eWorld"] = eWorld;
                return json;
            }
        }

	}
	#endregion
}
