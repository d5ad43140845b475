/*
 * Parses a mailbox-list response into JSONData, which holds one JSONDataMailboxList per element of
 * its "mailboxs" array, each with a JSONDataMailboxListReceiptList. Unlike the mail-fetch parser,
 * no nested Parse checks for an empty object. Each one builds an instance and runs Read, so every
 * listed key is read. All numeric fields, including ids and item entries, go through CastLong, and
 * ToJSONObject turns each object back into a JSONObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;	//json.countの時に使う
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowMailboxListReceive
	{
		/// <summary>
		/// Stays null until Parse runs. With no emptiness check, every entry is a non-null
		/// JSONData.
		/// </summary>
		public List<JSONData>		m_data;
		
		public List<JSONData> Data { get { return m_data; } }
		
		public void ParseString(string jsonString)
		{
			JSONArray json = (JSONArray)DeserializeString(jsonString);
			Parse(json);
		}
		public void Parse(JSONArray json)
		{
			m_data = new List<JSONData>();
			foreach (JSONValue val in json)
			{
				JSONData data = JSONData.Parse(val.Obj);
				m_data.Add(data);
			}

		}
		public static JSONData ParseStringOne(string jsonString)
		{
			JSONObject json = (JSONObject)DeserializeString(jsonString);
			return ParseOne(json);
		}
		public static JSONData ParseOne(JSONObject value)
		{
			JSONData data = JSONData.Parse(value);
			return data;
		}
		

		/// <summary>
		/// A numeric string such as "12" goes through long.Parse, while a JSON number is cast from
		/// double and loses any fraction.
		/// </summary>
		private static long CastLong(JSONValue json)
		{
			if ( json.Str != null )
			{
				return long.Parse(json.Str);
			}
			return (long)json.Number;
		}

		private static System.DateTime StringToDateTime(JSONValue json)
		{
			// This constructor leaves Kind as Unspecified, so the result carries no UTC marker; 60
			// gives 1970-01-01 00:01 with Unspecified kind.
			DateTime st = new DateTime(1970, 01, 01);
			st = st.AddSeconds((double)CastLong(json));
			return st;
		}
		private static object DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart();
			// '[' routes to JSONArray.Parse and anything else to JSONObject.Parse. Empty or
			// whitespace-only input throws IndexOutOfRangeException here.
			if ( jsonString[0] == '[')
			{
				JSONArray json = JSONArray.Parse(jsonString);
				return json;
			}
			else 
			{
				JSONObject json = JSONObject.Parse(jsonString);
				return json;
			}
		}

		// 以下、各データクラス ---------------------------------------------------

		public class JSONData : ApiArrowInterface
		{

			public List<JSONDataMailboxList>		mailboxList;

			public static JSONData Parse(JSONObject json)
			{
					JSONData data = new JSONData();
					data.Read(json);
					return data;
			}


			public void Read(JSONObject json)
			{
				mailboxList = new List<JSONDataMailboxList>();
				foreach ( JSONValue jmailboxs in json["mailboxs"].Array )
				{
					mailboxList.Add( JSONDataMailboxList.Parse(jmailboxs.Obj) );
				}

			}


			public JSONObject ToJSONObject()
			{
				JSONObject obj = new JSONObject();

				obj["mailboxList"] = new JSONArray();
				foreach( var item in mailboxList )
				{
					obj["mailboxList"].Array.Add( item.ToJSONObject() );
				}

				return obj;
			}

		}

		public class JSONDataMailboxList : ApiArrowInterface
		{

			public long				id;
			/// <summary>
			/// read is taken as a long through CastLong, so "1" and 1 both give 1.
			/// </summary>
			public long				read;
			public string			title;
			public string			body;
			public string			from;
			public string			date;

			public JSONDataMailboxListReceiptList ReceiptList;

			public static JSONDataMailboxList Parse(JSONObject json)
			{
					JSONDataMailboxList data = new JSONDataMailboxList();
					data.Read(json);
					return data;
			}


			public void Read(JSONObject json)
			{
				id					= CastLong( json["id"] );
				read				= CastLong( json["read"] );
				title				= json["title"].Str;
				body				= json["body"].Str;
				from				= json["from"].Str;
				date				= json["date"].Str;
				// The "receipt" object is always parsed into a JSONDataMailboxListReceiptList, so
				// ReceiptList is non-null after Read and ToJSONObject can call it directly.
				ReceiptList			= JSONDataMailboxListReceiptList.Parse( json["receipt"].Obj );

			}


			public JSONObject ToJSONObject()
			{
				JSONObject obj = new JSONObject();

				obj["id"]							= id;
				obj["read"]							= read;
				obj["title"]						= title;
				obj["body"]							= body;
				obj["from"]							= from;
				obj["date"]							= date;
				obj["ReceiptList"]					= ReceiptList.ToJSONObject();

				return obj;
			}

		}

		public class JSONDataMailboxListReceiptList : ApiArrowInterface
		{

			public long				gem;
			public long				money;

			public List<long>		itemList;

			public static JSONDataMailboxListReceiptList Parse(JSONObject json)
			{
					JSONDataMailboxListReceiptList data = new JSONDataMailboxListReceiptList();
					data.Read(json);
					return data;
			}


			public void Read(JSONObject json)
			{
				gem					= CastLong( json["gem"] );
				money				= CastLong( json["money"] );
				itemList = new List<long>();
				// items is read as a flat array of numbers or numeric strings; for example, [3,
				// "7"] gives an itemList of 3 and 7.
				foreach ( JSONValue jitems in json["items"].Array )
				{
					itemList.Add( ApiArrowMailboxListReceive.CastLong(jitems) );
				}

			}


			public JSONObject ToJSONObject()
			{
				JSONObject obj = new JSONObject();

				obj["gem"]							= gem;
				obj["money"]						= money;
				obj["itemList"] = new JSONArray();
				foreach( var item in itemList )
				{
					obj["itemList"].Array.Add( item );
				}

				return obj;
			}

		}

		/// <summary>
		/// Holds an id and count pair read through CastLong, using the same key names on read and
		/// write.
		/// </summary>
		public class JSONDataMailboxListReceiptListItemList : ApiArrowInterface
		{

			public long				id;
			public long				num;

			public static JSONDataMailboxListReceiptListItemList Parse(JSONObject json)
			{
					JSONDataMailboxListReceiptListItemList data = new JSONDataMailboxListReceiptListItemList();
					data.Read(json);
					return data;
			}


			public void Read(JSONObject json)
			{
				id					= CastLong( json["id"] );
				num					= CastLong( json["num"] );

			}


			public JSONObject ToJSONObject()
			{
				JSONObject obj = new JSONObject();

				obj["id"]							= id;
				obj["num"]							= num;

				return obj;
			}

		}

	}
}
