using UnityEngine;
using System;
using System.Collections.Generic;

using Boomlagoon.JSON;

// @classtop
namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary>
	///  JSONデータ配列
	/// </summary>
	public class ApiArrowMailboxDelSend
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
	      // Requires a top-level array; the cast throws on object input.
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
	        // Every element produces a non-null entry; there is no empty-object filtering.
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
	      // Requires a top-level object, or this cast throws.
	      var jsonManager = (JSONObject)DeserializeString(jsonString);
	      return ParseOne(jsonManager);
	    }

	    /// @fn public static JSONData ParseOne(JSONObject value)
	    /// @brief JSONデータを一つ解析
	    /// @param [in] value JSONデータ
	    /// @return
	    public static JSONData ParseOne(JSONObject value)
	    {
	      var mData = JSONData.Parse(value);
	      return mData;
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
	        // Numbers go through a double, so ids beyond 2^53 may not be exact.
	        return (Int64)json.Number;
	      }
	      // Numeric strings are also accepted; invalid text throws.
	      return Int64.Parse( mStr );
		}

		//! Unix Timestampから日付に変換
		static private System.DateTime StringToDateTime(JSONValue json)
		{
			// The epoch is DateTimeKind.Unspecified, not UTC.
			System.DateTime mDate = new System.DateTime( 1970, 1, 1 );
			mDate = mDate.AddSeconds( CastLong(json) );
			return mDate;
		}

		/// @fn static private object DeserializeString(string jsonString)
		/// @brief JSON生データをオブジェクトに変換
		/// @param [in] jsonString JSON生データ
		/// @return
		static private object DeserializeString(string jsonString)
		{
			// An empty trim set strips leading whitespace.
			jsonString = jsonString.TrimStart(new char[]{});
			// Throws on empty input.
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
	       /// @brief ids
        public List<Int64> ids;

	        /// @fn public static JSONData Parse(JSONObject json)
	        /// @brief JSONデータ解析
	        /// @param [in] json JSONデータ
	        /// @return
	        public static JSONData Parse(JSONObject json)
	        {
	            var mData = new JSONData();
	            mData.Read( json );
	            return mData;
	        }
	
	        // @copydoc GetFacebookLoginData::Read( JSONObject )
	        public void Read(JSONObject json)
	        {
	           // 値初期化
	          ids = new List<Int64>();

	           // Replaces any previous ids, keeping the order of the array; elements may be
	           // numbers or numeric strings.
	           foreach(var mValue in json["ids"].Array)
		       {
		           ids.Add( CastLong(mValue) );
		       }
	        }
	
	        // @copydoc GetFacebookLoginData::ToJSONObject()
	        public JSONObject ToJSONObject()
	        {
	          JSONObject mObject = new JSONObject();
	
	           // ids must be non-null here, because foreach over a null list throws.
	           mObject["ids"] = new JSONArray();
	           foreach(var mValue in ids)
		       {
		           // Each id is written as a double, exact only while it stays within 2^53.
		           mObject["ids"].Array.Add( (double)mValue );
		       }
	          return mObject;
	        }
	    }
	}
}
