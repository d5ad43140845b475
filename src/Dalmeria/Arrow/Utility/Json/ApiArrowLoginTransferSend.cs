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
	public class ApiArrowLoginTransferSend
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
	      // Requires a top-level JSON array; an object at the top level makes the cast throw.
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
	        // Elements that are empty objects are added as null, so the list length always matches
	        // the array length.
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
	      // Requires a top-level object; array input makes the cast fail.
	      var jsonManager = (JSONObject)DeserializeString(jsonString);
	      return ParseOne(jsonManager);
	    }

	    /// @fn public static JSONData ParseOne(JSONObject value)
	    /// @brief JSONデータを一つ解析
	    /// @param [in] value JSONデータ
	    /// @return
	    public static JSONData ParseOne(JSONObject value)
	    {
	      // A member-less object yields null.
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
				// Checks for at least one member without enumerating them all.
				return 0 == mObj.Take(1).Count();
			}
			else if(value.Type == JSONValueType.Array)
			{
				var mObj = value.Array;
				return 0 == mObj.Length;
			}
			// Only objects and arrays can count as empty.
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
	        // Fractions are truncated toward zero, so 1.5 becomes 1.
	        return (Int32)json.Number;
	      }
	      // Throws on text that is not a valid Int32.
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
			// Seconds since the UTC epoch; 60 gives 1970-01-01 00:01:00 UTC.
			mDate = mDate.AddSeconds( CastLong(json) );
			return mDate;
		}

		/// @fn static private object DeserializeString(string jsonString)
		/// @brief JSON生データをオブジェクトに変換
		/// @param [in] jsonString JSON生データ
		/// @return
		static private object DeserializeString(string jsonString)
		{
			// Leading whitespace is removed, because an empty trim set means whitespace.
			jsonString = jsonString.TrimStart(new char[]{});
			// Throws when the trimmed string is empty.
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
       /** passcode */
       public String passcode;
	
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
	           // service accepts a number or a numeric string; passcode is taken as a string.
	           service = CastInt( json["service"] );
	           passcode = json["passcode"].Str;
	        }
	
	        // @copydoc GetFacebookLoginData::ToJSONObject()
	        public JSONObject ToJSONObject()
	        {
	          JSONObject mObject = new JSONObject();
	
	           // service is written as a double, the only numeric type JSON carries.
	           mObject["service"] = (double)service;
	           mObject["passcode"] = (JSONValue)passcode;
	          return mObject;
	        }
	    }
	}
}
