/*
 * Reads and writes a two-level JSON shape: a record holding a list of user units, each with six
 * integer fields. Parse or ParseOne turns each top-level object into JSONData, whose Read hands
 * every element of userUnits to JSONDataUserUnits.Parse. ToJSONObject walks the same path back
 * out, calling each unit's own ToJSONObject. Both nested types share the outer class's private
 * IsEmptyObject and CastInt helpers.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json {

	public class ApiArrowCaveDefenseStatusReceive {

		public class JSONData : ApiArrowInterface {

			public List<JSONDataUserUnits> userUnits;

			public JSONData() {
			}

			public static JSONData Parse(JSONObject json) {
				if (!IsEmptyObject(json))
				{
					JSONData _res = new JSONData();
					_res.Read(json);

					return _res;
				}
				return null;
			}

			public void Read(JSONObject json) {
				userUnits = new List<JSONDataUserUnits>();
				// A unit given as an empty object becomes a null entry in userUnits, because
				// JSONDataUserUnits.Parse returns null for it.
				foreach (var tmpjson in json ["userUnits"].Array) {
					userUnits.Add( JSONDataUserUnits.Parse(tmpjson.Obj) );
				}
			}

			public JSONObject ToJSONObject() {
				JSONObject _json = new JSONObject ();

				_json ["userUnits"] = new JSONArray ();
				// Each entry's ToJSONObject is called directly, so a null entry, such as Read
				// produces for an empty unit object, makes this loop throw NullReferenceException.
				foreach (var data in userUnits) {
					_json ["userUnits"].Array.Add (data.ToJSONObject());
				}

				return _json;
			}
		}

		public class JSONDataUserUnits : ApiArrowInterface {

			public int id;
			public int hitPointRate;
			public int skillPoint;
			public int recoverNum;
			public int battlePower;
			public int state;

			public JSONDataUserUnits() {
			}

			public static JSONDataUserUnits Parse(JSONObject json) {
				if (!IsEmptyObject(json))
				{
					JSONDataUserUnits _res = new JSONDataUserUnits();
					_res.Read(json);

					return _res;
				}
				return null;
			}

			public void Read(JSONObject json) {
				// Each of the six fields is read with CastInt, which accepts numbers or numeric
				// strings. A number like 87.6 for hitPointRate truncates to 87.
				id = CastInt(json ["id"]);
				hitPointRate = CastInt(json ["hitPointRate"]);
				skillPoint = CastInt(json ["skillPoint"]);
				recoverNum = CastInt(json ["recoverNum"]);
				battlePower = CastInt(json ["battlePower"]);
				state = CastInt(json ["state"]);
			}

			public JSONObject ToJSONObject() {
				JSONObject _json = new JSONObject ();

				// The keys written here match those read in Read, so a unit survives a write and a
				// read back unchanged.
				_json ["id"] = (double)id;
				_json ["hitPointRate"] = (double)hitPointRate;
				_json ["skillPoint"] = (double)skillPoint;
				_json ["recoverNum"] = (double)recoverNum;
				_json ["battlePower"] = (double)battlePower;
				_json ["state"] = (double)state;

				return _json;
			}
		}

		public List<JSONData> m_data;

		public List<JSONData> Data {
			get { return this.m_data; }
		}

		public ApiArrowCaveDefenseStatusReceive() {
		}

		public void ParseString(string jsonString) {
			JSONArray _jsonObj = (JSONArray)DeserializeString (jsonString);
			Parse (_jsonObj);
		}

		public void Parse(JSONArray json) {

			this.m_data = new List<JSONData>();

			foreach(JSONValue obj in json) {
				// obj.Obj is taken for every array element, so the array is expected to hold only
				// objects.
				JSONData _j = JSONData.Parse (obj.Obj);
				this.m_data.Add( _j );
			}
		}

		public static JSONData ParseStringOne(string jsonString) {
			JSONObject _jsonObj = (JSONObject)DeserializeString (jsonString);
			return ParseOne (_jsonObj);
		}

		public static JSONData ParseOne(JSONObject value) {
			JSONData _j = JSONData.Parse(value);
			return _j;
		}

		private static bool IsEmptyObject(JSONValue value) {
			if (value.Type == JSONValueType.Object) {
				var obj = value.Obj;
				return 0 == ((IEnumerable<KeyValuePair<string, JSONValue>>)obj).Take (1).Count ();
			} else if (value.Type == JSONValueType.Array) {
				var array = value.Array;
				return 0 == array.Length;
			}
			// Values that are neither an object nor an array, such as numbers, are never reported
			// as empty.
			return false;
		}

		private static int CastInt(JSONValue json) {
			return json.Str != null ? int.Parse (json.Str) : (int)json.Number;
		}

		private static long CastLong(JSONValue json) {
			return json.Str != null ? long.Parse (json.Str) : (long)json.Number;
		}

		private static DateTime StringToDateTime(JSONValue json) {
			DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
			return dt;
		}

		private static object DeserializeString(string jsonString) {
			jsonString = jsonString.TrimStart ();
			if (jsonString [0] == '[') {
				JSONArray ary = JSONArray.Parse (jsonString);
				return ary;
			} else {
				JSONObject json = JSONObject.Parse (jsonString);
				return json;
			}
		}
	}
}
