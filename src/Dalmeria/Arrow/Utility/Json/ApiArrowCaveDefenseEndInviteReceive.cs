/*
 * Turns the end-invite response of cave defense from Boomlagoon JSON into typed objects and back.
 * Each root entry has a midst record, a complete record and a notInvite count. The midst record
 * holds reward counts, a countdown and a list of defense users, and each user holds a list of
 * units. Parsing goes from ParseString or ParseStringOne to JSONData.Parse, whose Read calls each
 * child's Parse. Any object sent as {} becomes null along the way. Most counts use CastInt, and
 * only joinId and userId use CastLong.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;
 
namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowCaveDefenseEndInviteReceive
	{
		public class JSONData : ApiArrowInterface
		{
			public JSONDataMidst midst;
			public JSONDataComplete complete;
			public int notInvite;

			public JSONData()
			{
			}

			public static JSONData Parse( JSONObject json )
			{
				if ( !IsEmptyObject( json ) ) {
					JSONData instance = new JSONData();
					instance.Read( json );
					return instance;
				} else {
					return null;
				}
			}

			public void Read( JSONObject json )
			{

				// Either sub-object may come back null when the server sends it as an empty
				// object, so readers of midst and complete must check before use.
				midst = JSONDataMidst.Parse( json["midst"].Obj );
				complete = JSONDataComplete.Parse( json["complete"].Obj );
				notInvite = CastInt( json["notInvite"] );
			}

			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();

				// Calls ToJSONObject on both sub-objects directly, so they must be non-null when
				// serializing.
				json["midst"] = midst.ToJSONObject();
				json["complete"] = complete.ToJSONObject();
				json["notInvite"] = notInvite;

				return json;
			}

		}

		public class JSONDataMidst : ApiArrowInterface
		{
			public long joinId;
			public int expItemNum;
			public int moneyNum;
			public int gemNum;
			/// <summary>
			/// Read as a plain int with no unit conversion; any unit is set by the sender.
			/// </summary>
			public int countDownSec;
			public List< JSONDataMidstDefenseUsers > defenseUsers;

			public JSONDataMidst()
			{
			}

			public static JSONDataMidst Parse( JSONObject json )
			{
				if ( !IsEmptyObject( json ) ) {
					JSONDataMidst instance = new JSONDataMidst();
					instance.Read( json );
					return instance;
				} else {
					return null;
				}
			}

			public void Read( JSONObject json )
			{

				joinId = CastLong( json["joinId"] );
				expItemNum = CastInt( json["expItemNum"] );
				moneyNum = CastInt( json["moneyNum"] );
				gemNum = CastInt( json["gemNum"] );
				countDownSec = CastInt( json["countDownSec"] );

				defenseUsers = new List< JSONDataMidstDefenseUsers >();
				// The defense users keep the server's array order, and an empty user object is
				// stored as a null entry.
				foreach( JSONValue v in json["defenseUsers"].Array )
				{
					defenseUsers.Add( JSONDataMidstDefenseUsers.Parse( v.Obj ) );
				}
			}

			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();

				json["joinId"] = joinId;
				json["expItemNum"] = expItemNum;
				json["moneyNum"] = moneyNum;
				json["gemNum"] = gemNum;
				json["countDownSec"] = countDownSec;

				json["defenseUsers"] = new JSONArray();
				foreach( JSONDataMidstDefenseUsers v in defenseUsers )
				{
					json["defenseUsers"].Array.Add( v.ToJSONObject() );
				}

				return json;
			}

		}

		public class JSONDataMidstDefenseUsers : ApiArrowInterface
		{
			public int avatar;
			public long userId;
			public int world;
			public int level;
			public string name;
			public int hourly;
			public int battlePowerSum;
			public List< JSONDataMidstDefenseUsersUnits > units;

			public JSONDataMidstDefenseUsers()
			{
			}

			public static JSONDataMidstDefenseUsers Parse( JSONObject json )
			{
				if ( !IsEmptyObject( json ) ) {
					JSONDataMidstDefenseUsers instance = new JSONDataMidstDefenseUsers();
					instance.Read( json );
					return instance;
				} else {
					return null;
				}
			}

			public void Read( JSONObject json )
			{

				avatar = CastInt( json["avatar"] );
				userId = CastLong( json["userId"] );
				world = CastInt( json["world"] );
				level = CastInt( json["level"] );
				// The name is taken as the raw string value with no numeric conversion, unlike the
				// other fields.
				name = json["name"].Str;
				hourly = CastInt( json["hourly"] );
				battlePowerSum = CastInt( json["battlePowerSum"] );

				units = new List< JSONDataMidstDefenseUsersUnits >();
				// Units are kept in array order; orderNo is a separate field and the list is not
				// sorted by it.
				foreach( JSONValue v in json["units"].Array )
				{
					units.Add( JSONDataMidstDefenseUsersUnits.Parse( v.Obj ) );
				}
			}

			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();

				json["avatar"] = avatar;
				json["userId"] = userId;
				json["world"] = world;
				json["level"] = level;
				json["name"] = name;
				json["hourly"] = hourly;
				json["battlePowerSum"] = battlePowerSum;

				json["units"] = new JSONArray();
				foreach( JSONDataMidstDefenseUsersUnits v in units )
				{
					json["units"].Array.Add( v.ToJSONObject() );
				}

				return json;
			}

		}

		public class JSONDataMidstDefenseUsersUnits : ApiArrowInterface
		{
			public int id;
			public int level;
			public int evolveLv;
			public int promoteLv;
			public int orderNo;

			public JSONDataMidstDefenseUsersUnits()
			{
			}

			public static JSONDataMidstDefenseUsersUnits Parse( JSONObject json )
			{
				if ( !IsEmptyObject( json ) ) {
					JSONDataMidstDefenseUsersUnits instance = new JSONDataMidstDefenseUsersUnits();
					instance.Read( json );
					return instance;
				} else {
					return null;
				}
			}

			public void Read( JSONObject json )
			{

				id = CastInt( json["id"] );
				level = CastInt( json["level"] );
				evolveLv = CastInt( json["evolveLv"] );
				promoteLv = CastInt( json["promoteLv"] );
				orderNo = CastInt( json["orderNo"] );
			}

			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();

				json["id"] = id;
				json["level"] = level;
				json["evolveLv"] = evolveLv;
				json["promoteLv"] = promoteLv;
				json["orderNo"] = orderNo;

				return json;
			}

		}

		/// <summary>
		/// Has the same three reward counts as the midst record, but no join id, countdown or user
		/// list.
		/// </summary>
		public class JSONDataComplete : ApiArrowInterface
		{
			public int expItemNum;
			public int moneyNum;
			public int gemNum;

			public JSONDataComplete()
			{
			}

			public static JSONDataComplete Parse( JSONObject json )
			{
				if ( !IsEmptyObject( json ) ) {
					JSONDataComplete instance = new JSONDataComplete();
					instance.Read( json );
					return instance;
				} else {
					return null;
				}
			}

			public void Read( JSONObject json )
			{

				expItemNum = CastInt( json["expItemNum"] );
				moneyNum = CastInt( json["moneyNum"] );
				gemNum = CastInt( json["gemNum"] );
			}

			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();

				json["expItemNum"] = expItemNum;
				json["moneyNum"] = moneyNum;
				json["gemNum"] = gemNum;

				return json;
			}
		}
		/// <summary>
		/// Null until Parse or ParseString runs, then one entry per array element, with null for
		/// each empty one.
		/// </summary>
		public List< JSONData > m_data;
		public List< JSONData > Data { get { return m_data; } }

		public void ParseString( string jsonString )
		{
			JSONArray arrayJson = (JSONArray)DeserializeString( jsonString );
			Parse( arrayJson );
		}

		public void Parse( JSONArray json )
		{
			// Each call builds a new list, so earlier results held by callers are not changed.
			m_data = new List< JSONData >();
			foreach( JSONValue v in json ) {
				JSONData w = JSONData.Parse( v.Obj );
				m_data.Add( w );
			}
		}

		public static JSONData ParseStringOne( string jsonString )
		{
			JSONObject instanceJson = (JSONObject)DeserializeString( jsonString );
			return ParseOne( instanceJson );
		}

		public static JSONData ParseOne( JSONObject value )
		{
			JSONData o = JSONData.Parse( value );
			return o;
		}

		static bool IsEmptyObject( JSONValue value )
		{
			if ( value.Type == JSONValueType.Object ) {
				JSONObject obj = value.Obj;
				return 0 == obj.Take(1).Count();
			} else if ( value.Type == JSONValueType.Array ) {
				JSONArray arr = value.Array;
				return 0 == arr.Length;
			}
			return false;
		}

		static int CastInt( JSONValue json )
		{
			// A quoted value must be a whole number within int range, or int.Parse throws: "7"
			// gives 7, while "7.5" throws FormatException and "3000000000" throws
			// OverflowException. A numeric value is truncated toward zero, so 7.9 gives 7.
			return ( json.Str != null ) ? int.Parse( json.Str ) : (int)json.Number;
		}

		static long CastLong( JSONValue json )
		{
			return ( json.Str != null ) ? long.Parse( json.Str ) : (long)json.Number;
		}
		static DateTime StringToDateTime(JSONValue json)
		{
			// Unlike the other converters, this one builds its epoch with DateTimeKind.Utc, so
			// 3600 gives 01:00 UTC on 1970-01-01.
			return (new DateTime(1970,1,1,0, 0, 0 , DateTimeKind.Utc)).AddSeconds(CastLong(json));
		}
		static	object DeserializeString( string jsonString )
		{
			// Leading whitespace is dropped so that text like " [..." is still parsed as an array.
			jsonString = jsonString.TrimStart();
			return ( jsonString[0] == '[' ) ? (object)JSONArray.Parse( jsonString ) : JSONObject.Parse( jsonString );
		}
	}
}
