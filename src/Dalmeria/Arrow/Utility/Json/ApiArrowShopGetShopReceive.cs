/*
 * Reads shop state from JSON into a record with three refresh integers and a list of shop item
 * records, and writes it back out as a JSON object. DeserializeString chooses array or object
 * parsing from the first non-blank character. ParseString collects one record per array element
 * into m_data, and ParseStringOne yields a single record. Each record's Read fills its list by
 * passing every element of the shopItems array to JSONDataShopItems.Parse, and ToJSONObject
 * rebuilds the same keys in the other direction. Both nested classes share the static number
 * conversion and emptiness check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowShopGetShopReceive
	{
		public List<JSONData> m_data;
		/// <summary>
		/// ルート要素の配列
		/// </summary>
		public List<JSONData> Data
		{
			get{ return m_data;}
		}

		/// <summary>
		/// JSONパース
		/// </summary>
		/// <param name="jsonString">JSON文字列</param>
		public void ParseString( string jsonString )
		{
			// The input must start with '['. Object text makes this cast throw
			// InvalidCastException.
			JSONArray json = (JSONArray)DeserializeString( jsonString );
			Parse( json );
		}

		public void Parse( JSONArray json )
		{
			// A fresh list is made on every call. Data is null before the first parse.
			m_data = new List<JSONData>();

			foreach( JSONValue jsonArrayData in json )
			{
				// Empty element objects come back from JSONData.Parse as null and are stored as
				// null.
				JSONData jsonData = JSONData.Parse( jsonArrayData.Obj );
				m_data.Add( jsonData );
			}
		}

		public static JSONData ParseStringOne( string jsonString )
		{
			JSONObject json = (JSONObject)DeserializeString( jsonString );
			return ParseOne( json );
		}

		public static JSONData ParseOne( JSONObject value )
		{
			JSONData jsonData = JSONData.Parse(value );
			return jsonData;
		}

		private static bool IsEmptyObject( JSONValue value )
		{
			if( value.Type == JSONValueType.Object )
			{
				JSONObject jsonObj = value.Obj;
				// Counts the object's key/value pairs by enumerating it. When an object has none,
				// the record parsers return null.
				return ( 0 == ( from x in jsonObj select x ).Count() );
			}
			if( value.Type == JSONValueType.Array )
			{
				JSONArray jsonArray = value.Array;
				return ( 0 == jsonArray.Length );
			}
			return false; // ここのパースを通ることはおそらくない
		}

		private static int CastInt( JSONValue json )
		{
			JSONValue jsonValue = json;
			if( null == jsonValue.Str )
			{
				// A value with no string is truncated, so 12.7 gives 12. A numeric string such as
				// "300" is parsed, and a non-numeric one throws FormatException.
				return (int)jsonValue.Number;
			}
			else
			{
				return Int32.Parse( json.Str );
			}
		}

		private static long CastLong( JSONValue json )
		{
			JSONValue jsonValue = json;
			if( null == jsonValue.Str )
			{
				return (long)jsonValue.Number;
			}
			else
			{
				return long.Parse( json.Str );
			}
		}

		private static DateTime StringToDateTime( JSONValue json )
		{
			// Seconds are added to an epoch marked UTC, so 3600 gives one hour past it and the
			// result's Kind is Utc.
			DateTime unixEpoch = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );
			DateTime dateTime = unixEpoch.AddSeconds( CastLong( json ) );
			return dateTime;
		}

		private static object DeserializeString( string jsonString )
		{
			jsonString = jsonString.TrimStart();
			if( '[' == jsonString[ 0 ] )
			{
				JSONArray jsonArray = JSONArray.Parse( jsonString );
                return jsonArray;
			}
			else
			{
				JSONObject jsonObject = JSONObject.Parse( jsonString );
                return jsonObject;
			}
		}


		
			// 値を保持するための箱
			public class JSONData : ApiArrowInterface
			{
				public int refreshNum;
					public int refreshSec;
					public int refreshTime;
					public List<JSONDataShopItems> shopItems;

				public static JSONData Parse( JSONObject json )
				{
					if( !IsEmptyObject( json ) )
					{
						JSONData jsonData = new JSONData();
						jsonData.Read( json );
						return jsonData;
					}
					return null;
				}
			
				public void Read( JSONObject json )
				{
					refreshNum = CastInt(json["refreshNum"]);
					refreshSec = CastInt(json["refreshSec"]);
					refreshTime = CastInt(json["refreshTime"]);
					// Items are appended in array order, so index i of shopItems matches element i
					// of the JSON array. An empty item object is stored as null.
					shopItems = new List<JSONDataShopItems>();
					foreach( var v in json["shopItems"].Array )
					{
						shopItems.Add( JSONDataShopItems.Parse(v.Obj) );
					}
				}
			
				//JSONへの変換のために必要
				public JSONObject ToJSONObject()
				{
					JSONObject ret = new JSONObject();

					ret["refreshNum"] = (int)refreshNum;
					ret["refreshSec"] = (int)refreshSec;
					ret["refreshTime"] = (int)refreshTime;
					ret["shopItems"] = new JSONArray();
					foreach( var v in shopItems )
					{
						// Items are written in list order, which matches the order Read stored
						// them.
						ret["shopItems"].Array.Add( v.ToJSONObject() );
					}

					return ret;
				}

			}// end of class

			public class JSONDataShopItems  : ApiArrowInterface
			{
				public int id;
				public int num;
				public int pay;
				public int price;
				public int sold;
				public int orderNo;
				public int stock;

				public static JSONDataShopItems Parse( JSONObject json )
				{
					if( !IsEmptyObject( json ) )
					{
						JSONDataShopItems jsonData = new JSONDataShopItems();
						jsonData.Read( json );
						return jsonData;
					}
					return null;
				}
			
				public void Read( JSONObject json )
				{
					id = CastInt(json["id"]);
					num = CastInt(json["num"]);
					pay = CastInt(json["pay"]);
					price = CastInt(json["price"]);
					sold = CastInt(json["sold"]);
					orderNo = CastInt(json["orderNo"]);
					stock = CastInt(json["stock"]);
				}
			
				//JSONへの変換のために必要
				public JSONObject ToJSONObject()
				{
					JSONObject ret = new JSONObject();

					ret["id"] = (int)id;
					ret["num"] = (int)num;
					ret["pay"] = (int)pay;
					ret["price"] = (int)price;
					ret["sold"] = (int)sold;
					ret["orderNo"] = (int)orderNo;
					ret["stock"] = (int)stock;

					return ret;
				}


			}// end of class


	}// end of class


}// end of namespace
