/*
 * Converts between JSON text and records that carry a single integer, kind. DeserializeString
 * decides between array and object parsing from the first non-blank character. ParseString stores
 * one record per array element in m_data, ParseStringOne returns one record, and ToJSONObject
 * writes kind back as a number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowShopGetShopSend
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
			// Object text makes this cast throw InvalidCastException. ParseStringOne is the path
			// that accepts that shape.
			JSONArray json = (JSONArray)DeserializeString( jsonString );
			Parse( json );
		}

		public void Parse( JSONArray json )
		{
			m_data = new List<JSONData>();

			foreach( JSONValue jsonArrayData in json )
			{
				JSONData jsonData = JSONData.Parse( jsonArrayData.Obj );
				// Null entries appear here for empty element objects, because JSONData.Parse
				// returns null for them.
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
				return ( 0 == ( from x in jsonObj select x ).Count() );
			}
			if( value.Type == JSONValueType.Array )
			{
				JSONArray jsonArray = value.Array;
				// An empty array also counts as empty. Any value that is neither an object nor an
				// array is reported as not empty.
				return ( 0 == jsonArray.Length );
			}
			return false; // ここのパースを通ることはおそらくない
		}

		private static int CastInt( JSONValue json )
		{
			JSONValue jsonValue = json;
			if( null == jsonValue.Str )
			{
				return (int)jsonValue.Number;
			}
			else
			{
				// Strings go through Int32.Parse, so "7" yields 7 and "2147483648" throws
				// OverflowException.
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
			DateTime unixEpoch = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );
			// For example, 60 seconds gives one minute past the UTC epoch. A string value such as
			// "60" is first parsed by CastLong.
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
				public int kind;

				public static JSONData Parse( JSONObject json )
				{
					// An object with no keys returns null instead of a record whose kind defaults
					// to 0.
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
					kind = CastInt(json["kind"]);
				}
			
				//JSONへの変換のために必要
				public JSONObject ToJSONObject()
				{
					JSONObject ret = new JSONObject();

					ret["kind"] = (int)kind;

					return ret;
				}

			}// end of class

	}// end of class


}// end of namespace
