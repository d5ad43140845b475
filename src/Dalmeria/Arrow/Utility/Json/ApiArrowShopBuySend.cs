/*
 * Turns JSON text into records holding two integers, kind and orderNo, and turns a record back
 * into a JSON object. DeserializeString chooses array or object parsing from the first non-blank
 * character. ParseString then fills m_data with one record per array element, while ParseStringOne
 * returns a single record. The nested record class relies on the static helpers here for its
 * emptiness check and its number conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowShopBuySend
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
			// The cast needs text that starts with '['. Text that starts with '{' comes back as a
			// JSONObject, and the cast throws InvalidCastException.
			JSONArray json = (JSONArray)DeserializeString( jsonString );
			Parse( json );
		}

		public void Parse( JSONArray json )
		{
			// m_data is reassigned on every call, so Data then returns the new list. Data is null
			// until a parse runs or m_data is set directly.
			m_data = new List<JSONData>();

			foreach( JSONValue jsonArrayData in json )
			{
				// An empty element object makes JSONData.Parse return null, and that null is still
				// added, so m_data can hold null entries.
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
				// A value with no string has its Number truncated toward zero, so 3.9 becomes 3. A
				// numeric string such as "42" is parsed instead, and "4.2" throws FormatException.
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
			DateTime unixEpoch = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );
			DateTime dateTime = unixEpoch.AddSeconds( CastLong( json ) );
			return dateTime;
		}

		private static object DeserializeString( string jsonString )
		{
			// Leading whitespace is trimmed so the bracket test sees the first real character. An
			// empty or all-blank string makes jsonString[0] throw IndexOutOfRangeException.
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
				public int orderNo;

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
					kind = CastInt(json["kind"]);
					orderNo = CastInt(json["orderNo"]);
				}
			
				//JSONへの変換のために必要
				public JSONObject ToJSONObject()
				{
					JSONObject ret = new JSONObject();

					ret["kind"] = (int)kind;
					ret["orderNo"] = (int)orderNo;

					return ret;
				}

			}// end of class

	}// end of class


}// end of namespace
