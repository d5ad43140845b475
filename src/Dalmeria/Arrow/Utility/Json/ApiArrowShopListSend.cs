/*
 * Converts between JSON text and records that carry one long value, kind. DeserializeString picks
 * array or object parsing from the first non-blank character. ParseString fills m_data with one
 * record per array element, ParseStringOne returns one record, and ToJSONObject writes kind back
 * as a number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowShopListSend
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
			// Only array text fits this cast. Object text throws InvalidCastException here.
			JSONArray json = (JSONArray)DeserializeString( jsonString );
			Parse( json );
		}

		public void Parse( JSONArray json )
		{
			m_data = new List<JSONData>();

			foreach( JSONValue jsonArrayData in json )
			{
				// JSONData.Parse builds a record for every element, empty objects included, so no
				// nulls are added.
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
				// Without a string, Number is cast to long and truncated, so 2.9 becomes 2. With a
				// string, long.Parse reads it and throws FormatException for text like "abc".
				return (long)jsonValue.Number;
			}
			else
			{
				return long.Parse( json.Str );
			}
		}

		private static DateTime StringToDateTime( JSONValue json )
		{
			// No DateTimeKind is given, so the epoch and the result are Unspecified. 10 seconds
			// gives ten seconds past it.
			DateTime unixEpoch = new DateTime( 1970, 1, 1 );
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
				public long kind;

				public static JSONData Parse( JSONObject json )
				{
					JSONData jsonData = new JSONData();
					jsonData.Read( json );
					return jsonData;
				}
			
				public void Read( JSONObject json )
				{
					kind = CastLong(json["kind"]);
				}
			
				//JSONへの変換のために必要
				public JSONObject ToJSONObject()
				{
					JSONObject ret = new JSONObject();

					ret["kind"] = (long)kind;

					return ret;
				}

			}// end of class

	}// end of class


}// end of namespace
