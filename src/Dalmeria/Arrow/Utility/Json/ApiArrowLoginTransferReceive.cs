using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using Boomlagoon.JSON;

// @classtop
namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary>
	///  JSONデータ配列
	/// </summary>
	public class ApiArrowLoginTransferReceive
	{
		/// <summary>
	    /// JSONデータ配列
	    /// </summary>
	    public List<JSONData> m_data;
	
	    /// @fn public List<JSONData> Data
	    /// @brief JSONデータ配列
	    /// @return
	    public List<JSONData> Data { get { return m_data; } }
		
		/// @fn public void ParseString(string jsonString)
	    /// @brief JSONデータを扱いやすい型に変更
	    /// @param [in] jsonString JSONデータ
	    /// @return
	    public void ParseString(string jsonString)
	    {
	      // The input must be a top-level JSON array; a top-level object makes this cast throw.
	      var jsonManager = (JSONArray)DeserializeString(jsonString);
	      Parse(jsonManager);
	    }

	    /// @fn public void Parse(JSONArray json)
	    /// @brief JSONデータ解析
	    /// @param [in] json JSONデータ
	    /// @return
	    public void Parse(JSONArray json)
	    {
	      // 準備	
	      m_data = new List<JSONData>();

	      // 解析
	      foreach(var mValue in json)
	      {
	        // Members that are empty objects become null entries in Data, kept in their original
	        // position.
	        var mData = JSONData.Parse(mValue.Obj);

	        // 追加
	        m_data.Add(mData);
	      }
	    }


	    /// @fn public static JSONData ParseStringOne(string jsonString)
	    /// @brief JSONデータを一つ解析
	    /// @param [in] jsonString JSONデータ
	    /// @return
	    public static JSONData ParseStringOne(string jsonString)
	    {
	      // Needs a top-level object, because a leading '[' yields an array and the cast fails.
	      var jsonManager = (JSONObject)DeserializeString(jsonString);
	      return ParseOne(jsonManager);
	    }

	    /// @fn public static JSONData ParseOne(JSONObject value)
	    /// @brief JSONデータを一つ解析
	    /// @param [in] value JSONデータ
	    /// @return
	    public static JSONData ParseOne(JSONObject value)
	    {
	      // Returns null for an object with no members.
	      var mData = JSONData.Parse(value);
	      return mData;
	    }


		/// @fn private static bool IsEmptyObject(JSONValue value)
		/// @brief JSONデータが存在するか確認
		/// @param [in] value JSONデータ
		/// @return
		private static bool IsEmptyObject(JSONValue value)
		{
			if(value.Type == JSONValueType.Object)
			{
				var mObj = value.Obj;
				// Take(1) stops after the first member; it tests for presence only.
				return 0 == mObj.Take(1).Count();
			}
			else if(value.Type == JSONValueType.Array)
			{
				var mObj = value.Array;
				return 0 == mObj.Length;
			}
			// Strings, numbers, booleans and null are reported as not empty.
			return false;
		}

	    /// @fn private static Int32 CastInt(JSONValue json)
	    /// @brief JSONデータ変換
	    /// @param [in] json JSONデータ
	    /// @return
	    private static Int32 CastInt(JSONValue json)
	    {
	      var mStr = json.Str;
	      if(mStr == null)
	      {
	        // Truncates a fractional number toward zero, for example 2.7 gives 2.
	        return (Int32)json.Number;
	      }
	      // Non-numeric or out-of-range strings make Int32.Parse throw.
	      return Int32.Parse( mStr );
	    }

		/// @fn static private Int64 CastLong(JSONValue json)
		/// @brief JSONデータ変換
	    /// @param [in] json JSONデータ
	    /// @return
		static private Int64 CastLong(JSONValue json)
		{
	      var mStr = json.Str;
	      if(mStr == null)
	      {
	        // Numbers pass through a double first, so integers above 2^53 may already have lost
	        // precision.
	        return (Int64)json.Number;
	      }
	      return Int64.Parse( mStr );
		}

		//! Unix Timestampから日付に変換
		static private System.DateTime StringToDateTime(JSONValue json)
		{
			System.DateTime mDate = new System.DateTime( 1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc );
			// The result is UTC; 3600 seconds gives 1970-01-01 01:00:00 UTC.
			mDate = mDate.AddSeconds( CastLong(json) );
			return mDate;
		}

		/// @fn static private object DeserializeString(string jsonString)
		/// @brief JSON生データをオブジェクトに変換
		/// @param [in] jsonString JSON生データ
		/// @return
		static private object DeserializeString(string jsonString)
		{
			// An empty trim-char array makes TrimStart remove leading whitespace.
			jsonString = jsonString.TrimStart(new char[]{});
			// Empty or whitespace-only input throws on this index.
			if(jsonString[0] == '[')
			{
				var mJson = JSONArray.Parse(jsonString);
				return mJson;
			}
			else
			{
				var mJon = JSONObject.Parse(jsonString);
				return mJon;
			}
		}

		/// @class JSONData
		public class JSONData : ApiArrowInterface
	    {
	       // @ingroup json
       /** auth */
       public Int32 auth;

       // @ingroup json
       /** userId */
       public Int64 userId;

       // @ingroup json
       /** key */
       public String key;
	
	        /// @fn public static JSONData Parse(JSONObject json)
	        /// @brief JSONデータ解析
	        /// @param [in] json JSONデータ
	        /// @return
	        public static JSONData Parse(JSONObject json)
	        {
	          if(false == IsEmptyObject(json))
	          {
	            var mData = new JSONData();
	            mData.Read( json );
	            return mData;
	          }
	          return null;
	        }
	
	        // @copydoc GetFacebookLoginData::Read( JSONObject )
	        public void Read(JSONObject json)
	        {
	           // auth and userId may each be a number or a numeric string; key must be a JSON
	           // string.
	           auth = CastInt( json["auth"] );
	           userId = CastLong( json["userId"] );
	           key = json["key"].Str;
	        }
	
	        // @copydoc GetFacebookLoginData::ToJSONObject()
	        public JSONObject ToJSONObject()
	        {
	          JSONObject mObject = new JSONObject();
	
	           mObject["auth"] = (double)auth;
	           // userId round-trips exactly only while its magnitude stays at or below 2^53, the
	           // largest integer a double holds exactly.
	           mObject["userId"] = (double)userId;
	           mObject["key"] = (JSONValue)key;
	          return mObject;
	        }
	    }
	}
}
