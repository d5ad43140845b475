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
	public class ApiArrowMailboxDelReceive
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
	      // Input must start with '[' once whitespace is trimmed, or this cast throws.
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
	        // Each element always yields a non-null JSONData here, because Parse has no empty
	        // check.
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
	      // Input must be a single object; array input makes the cast throw.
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
	        // The (Int64) cast truncates fractional numbers toward zero.
	        return (Int64)json.Number;
	      }
	      // Throws when the string is not a valid Int64.
	      return Int64.Parse( mStr );
		}

		//! Unix Timestampから日付に変換
		static private System.DateTime StringToDateTime(JSONValue json)
		{
			// This epoch has DateTimeKind.Unspecified, so the result carries no UTC marking.
			System.DateTime mDate = new System.DateTime( 1970, 1, 1 );
			// 86400 seconds gives 1970-01-02 00:00:00.
			mDate = mDate.AddSeconds( CastLong(json) );
			return mDate;
		}

		/// @fn static private object DeserializeString(string jsonString)
		/// @brief JSON生データをオブジェクトに変換
		/// @param [in] jsonString JSON生データ
		/// @return
		static private object DeserializeString(string jsonString)
		{
			// Leading whitespace is stripped before the first character is tested.
			jsonString = jsonString.TrimStart(new char[]{});
			// Empty or whitespace-only input throws here.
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
	        /// @fn public static JSONData Parse(JSONObject json)
	        /// @brief JSONデータ解析
	        /// @param [in] json JSONデータ
	        /// @return
	        public static JSONData Parse(JSONObject json)
	        {
	            // Always returns a new instance, even for an empty object, because no fields are
	            // read.
	            var mData = new JSONData();
	            mData.Read( json );
	            return mData;
	        }
	
	        // @copydoc GetFacebookLoginData::Read( JSONObject )
	        public void Read(JSONObject json)
	        {
	        }
	
	        // @copydoc GetFacebookLoginData::ToJSONObject()
	        public JSONObject ToJSONObject()
	        {
	          JSONObject mObject = new JSONObject();
	
	          // Always serializes as an empty object {}.
	          return mObject;
	        }
	    }
	}
}
