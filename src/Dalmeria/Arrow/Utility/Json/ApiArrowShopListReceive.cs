/*
 * Reads a shop listing from JSON into a record with three parts: a long refreshGem value, a list
 * of item records with id, num, pay, price, sold, order and stock, and a list of sell entries with
 * id and num. DeserializeString chooses array or object parsing from the first non-blank
 * character. ParseString fills m_data with one record per array element, and ParseStringOne
 * returns one record. Every nested Read converts its fields through the shared CastLong helper,
 * and each ToJSONObject writes the same keys back as long numbers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowShopListReceive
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
			// After leading blanks, the text must begin with '[', or the cast throws
			// InvalidCastException.
			JSONArray json = (JSONArray)DeserializeString( jsonString );
			Parse( json );
		}

		public void Parse( JSONArray json )
		{
			m_data = new List<JSONData>();

			foreach( JSONValue jsonArrayData in json )
			{
				// This path has no emptiness check. Every element produces a record, so Parse adds
				// no nulls to m_data.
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


		private static long CastLong( JSONValue json )
		{
			JSONValue jsonValue = json;
			if( null == jsonValue.Str )
			{
				// A value with no string is cast from Number and loses any fraction, so 5.5 gives
				// 5. A string such as "9000000000" is parsed with long.Parse and fits because the
				// target is 64-bit.
				return (long)jsonValue.Number;
			}
			else
			{
				return long.Parse( json.Str );
			}
		}

		private static DateTime StringToDateTime( JSONValue json )
		{
			// This epoch has DateTimeKind.Unspecified, so the result carries no UTC marker. 120
			// seconds gives two minutes past it.
			DateTime unixEpoch = new DateTime( 1970, 1, 1 );
			DateTime dateTime = unixEpoch.AddSeconds( CastLong( json ) );
			return dateTime;
		}

		private static object DeserializeString( string jsonString )
		{
			// An empty or all-blank string makes jsonString[0] throw IndexOutOfRangeException.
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
				public long refreshGem;
					public List<JSONDataItems> items;
					public List<JSONDataSellItems> sellItems;

				public static JSONData Parse( JSONObject json )
				{
					JSONData jsonData = new JSONData();
					jsonData.Read( json );
					return jsonData;
				}
			
				public void Read( JSONObject json )
				{
					refreshGem = CastLong(json["refreshGem"]);
					items = new List<JSONDataItems>();
					// Items keep their JSON array order. An empty item object still becomes a
					// record, since JSONDataItems.Parse does no emptiness check.
					foreach( var v in json["items"].Array )
					{
						items.Add( JSONDataItems.Parse(v.Obj) );
					}
					sellItems = new List<JSONDataSellItems>();
					// sellItems is read the same way, after items, in JSON array order.
					foreach( var v in json["sellItems"].Array )
					{
						sellItems.Add( JSONDataSellItems.Parse(v.Obj) );
					}
				}
			
				//JSONへの変換のために必要
				public JSONObject ToJSONObject()
				{
					JSONObject ret = new JSONObject();

					ret["refreshGem"] = (long)refreshGem;
					// items is written before sellItems, and each list is written in its stored
					// order.
					ret["items"] = new JSONArray();
					foreach( var v in items )
					{
						ret["items"].Array.Add( v.ToJSONObject() );
					}
					ret["sellItems"] = new JSONArray();
					foreach( var v in sellItems )
					{
						ret["sellItems"].Array.Add( v.ToJSONObject() );
					}

					return ret;
				}

			}// end of class

			public class JSONDataItems  : ApiArrowInterface
			{
				public long id;
				public long num;
				public long pay;
				public long price;
				public long sold;
				public long order;
				public long stock;

				public static JSONDataItems Parse( JSONObject json )
				{
					JSONDataItems jsonData = new JSONDataItems();
					jsonData.Read( json );
					return jsonData;
				}
			
				public void Read( JSONObject json )
				{
					id = CastLong(json["id"]);
					num = CastLong(json["num"]);
					pay = CastLong(json["pay"]);
					price = CastLong(json["price"]);
					sold = CastLong(json["sold"]);
					order = CastLong(json["order"]);
					stock = CastLong(json["stock"]);
				}
			
				//JSONへの変換のために必要
				public JSONObject ToJSONObject()
				{
					JSONObject ret = new JSONObject();

					ret["id"] = (long)id;
					ret["num"] = (long)num;
					ret["pay"] = (long)pay;
					ret["price"] = (long)price;
					ret["sold"] = (long)sold;
					ret["order"] = (long)order;
					ret["stock"] = (long)stock;

					return ret;
				}


			}// end of class

			public class JSONDataSellItems  : ApiArrowInterface
			{
				public long id;
				public long num;

				public static JSONDataSellItems Parse( JSONObject json )
				{
					JSONDataSellItems jsonData = new JSONDataSellItems();
					jsonData.Read( json );
					return jsonData;
				}
			
				public void Read( JSONObject json )
				{
					id = CastLong(json["id"]);
					num = CastLong(json["num"]);
				}
			
				//JSONへの変換のために必要
				public JSONObject ToJSONObject()
				{
					JSONObject ret = new JSONObject();

					ret["id"] = (long)id;
					ret["num"] = (long)num;

					return ret;
				}


			}// end of class


	}// end of class


}// end of namespace
