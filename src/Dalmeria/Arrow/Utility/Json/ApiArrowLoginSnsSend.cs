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
	public class ApiArrowLoginSnsSend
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
	      // The input must be a top-level JSON array, because the result is cast to JSONArray; a
	      // top-level object makes this cast throw.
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
	        // Elements that are empty objects come back as null from JSONData.Parse and are still
	        // added, so Data can contain null entries in input order.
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
	      // The input must be a single top-level JSON object; a leading '[' makes
	      // DeserializeString return an array and this cast throws.
	      var jsonManager = (JSONObject)DeserializeString(jsonString);
	      return ParseOne(jsonManager);
	    }

	    /// @fn public static JSONData ParseOne(JSONObject value)
	    /// @brief JSONデータを一つ解析
	    /// @param [in] value JSONデータ
	    /// @return
	    public static JSONData ParseOne(JSONObject value)
	    {
	      // Returns null when the object has no members, so callers must check the result.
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
				// Take(1) only checks whether at least one member exists, without counting every
				// member.
				return 0 == mObj.Take(1).Count();
			}
			else if(value.Type == JSONValueType.Array)
			{
				var mObj = value.Array;
				return 0 == mObj.Length;
			}
			// Values that are neither objects nor arrays are never treated as empty.
			return false;
		}

	    /// @fn private static Int32 CastInt(JSONValue json)
	    /// @brief JSONデータ変換
	    /// @param [in] json JSONデータ
	    /// @return
	    private static Int32 CastInt(JSONValue json)
	    {
	      // Accepts the number either as a JSON number or as a numeric string such as "3".
	      var mStr = json.Str;
	      if(mStr == null)
	      {
	        // The cast truncates toward zero, so 3.9 becomes 3.
	        return (Int32)json.Number;
	      }
	      // A string that is not an integer in Int32 range makes Int32.Parse throw.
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
	        return (Int64)json.Number;
	      }
	      return Int64.Parse( mStr );
		}

		//! Unix Timestampから日付に変換
		static private System.DateTime StringToDateTime(JSONValue json)
		{
			System.DateTime mDate = new System.DateTime( 1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc );
			// Adds Unix seconds to the UTC epoch, so 86400 gives 1970-01-02 00:00:00 UTC.
			mDate = mDate.AddSeconds( CastLong(json) );
			return mDate;
		}

		/// @fn static private object DeserializeString(string jsonString)
		/// @brief JSON生データをオブジェクトに変換
		/// @param [in] jsonString JSON生データ
		/// @return
		static private object DeserializeString(string jsonString)
		{
			// TrimStart with an empty char array strips leading whitespace, so the bracket check
			// below sees the first real character.
			jsonString = jsonString.TrimStart(new char[]{});
			// An empty or all-whitespace string throws here, because index 0 does not exist.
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
       /** service */
       public Int32 service;

       // @ingroup json
       /** pin */
       public String pin;
	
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
	           // service may be sent as a number or as a numeric string; pin is read as a string
	           // only.
	           service = CastInt( json["service"] );
	           pin = json["pin"].Str;
	        }
	
	        // @copydoc GetFacebookLoginData::ToJSONObject()
	        public JSONObject ToJSONObject()
	        {
	          JSONObject mObject = new JSONObject();
	
	           // JSON numbers are doubles, so service is widened to double when written.
	           mObject["service"] = (double)service;
	           mObject["pin"] = (JSONValue)pin;
	          return mObject;
	        }
	    }
	}
}
