/*
 * Turns a mail-fetch response into a tree of plain objects and back again. ParseString or
 * ParseStringOne sends the text through DeserializeString, which chooses array or object parsing
 * from the first character. Each nested class's static Parse then returns null for an empty
 * object, and otherwise calls Read to fill the fields through the shared CastInt and CastLong
 * helpers. ToJSONObject on each class rebuilds a JSONObject under the same keys that Read takes,
 * so its output can be read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;	//json.countの時に使う
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowMailboxGetMailReceive
	{
		/// <summary>
		/// Stays null until Parse or ParseString has run. An entry is null where the source array
		/// held an empty object.
		/// </summary>
		public List<JSONData>		m_data;
		
		public List<JSONData> Data { get { return m_data; } }
		
		public void ParseString(string jsonString)
		{
			// The cast throws InvalidCastException when the text starts with anything other than
			// '[', because DeserializeString then returns a JSONObject.
			JSONArray json = (JSONArray)DeserializeString(jsonString);
			Parse(json);
		}
		public void Parse(JSONArray json)
		{
			// A new list is made on every call, so a second parse replaces the earlier results
			// instead of appending to them.
			m_data = new List<JSONData>();
			foreach (JSONValue val in json)
			{
				// JSONData.Parse yields null for {}, and that null is added as it is, so indexes
				// stay aligned with the source array.
				JSONData data = JSONData.Parse(val.Obj);
				m_data.Add(data);
			}

		}
		public static JSONData ParseStringOne(string jsonString)
		{
			// This is the single-object form of ParseString; text that starts with '[' makes this
			// cast throw.
			JSONObject json = (JSONObject)DeserializeString(jsonString);
			return ParseOne(json);
		}
		public static JSONData ParseOne(JSONObject value)
		{
			JSONData data = JSONData.Parse(value);
			return data;
		}
		
		/// <summary>
		/// Treats {} and [] as empty, and every other value type, including strings and numbers, as
		/// not empty.
		/// </summary>
		private static bool IsEmptyObject(JSONValue value)
		{
			if ( value.Type == JSONValueType.Object ) 
			{
				JSONObject	obj = value.Obj;
				// Take(1) stops after the first key, so the check does not walk the whole object.
				return 0 == obj.Take(1).Count();
			}
			else if ( value.Type == JSONValueType.Array ) 
			{
				JSONArray	arr = value.Array;
				return 0 == arr.Length;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Accepts a number sent either as a JSON number or as a numeric string. "42" goes through
		/// int.Parse, which throws FormatException on text like "4x". The number 3.9 is truncated
		/// toward zero, giving 3.
		/// </summary>
		private static int CastInt(JSONValue json)
		{
			if ( json.Str != null )
			{
				return int.Parse(json.Str);
			}
			return (int)json.Number;
		}

		/// <summary>
		/// Follows the same two paths as CastInt but returns a long, so an id such as 3000000000
		/// survives when sent as a string. A JSON number passes through double first, which holds
		/// integers exactly only up to 2^53.
		/// </summary>
		private static long CastLong(JSONValue json)
		{
			if ( json.Str != null )
			{
				return long.Parse(json.Str);
			}
			return (long)json.Number;
		}

		/// <summary>
		/// Reads the value as whole seconds since the Unix epoch and returns a UTC time; 86400
		/// gives 1970-01-02 00:00 UTC.
		/// </summary>
		private static System.DateTime StringToDateTime(JSONValue json)
		{
			DateTime st = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			st = st.AddSeconds((double)CastLong(json));
			return st;
		}
		private static object DeserializeString(string jsonString)
		{
			// Leading whitespace is removed so that the first-character test sees the bracket. An
			// empty or all-whitespace string makes jsonString[0] throw IndexOutOfRangeException.
			jsonString = jsonString.TrimStart();
			// Anything that does not start with '[' goes to JSONObject.Parse, including malformed
			// text.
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

			public List<JSONDataMailboxs>		mailboxs;

			public static JSONData Parse(JSONObject json)
			{
				// Every nested Parse has this same guard, so {} yields null rather than an object
				// with default fields.
				if (  !ApiArrowMailboxGetMailReceive.IsEmptyObject(json) ) 
				{
					JSONData data = new JSONData();
					data.Read(json);
					return data;
				}
				else
				{
					return null;
				}
			}


			public void Read(JSONObject json)
			{
				// The list is rebuilt on every Read, so repeated reads do not pile up mailboxes.
				mailboxs = new List<JSONDataMailboxs>();
				foreach ( JSONValue jMailboxs in json["mailboxs"].Array )
				{
					mailboxs.Add( JSONDataMailboxs.Parse(jMailboxs.Obj) );
				}

			}


			public JSONObject ToJSONObject()
			{
				JSONObject obj = new JSONObject();

				obj["mailboxs"] = new JSONArray();
				// ToJSONObject is called on each entry, so the list must hold no null entries at
				// this point.
				foreach( var item in mailboxs )
				{
					obj["mailboxs"].Array.Add( item.ToJSONObject() );
				}

				return obj;
			}

		}

		public class JSONDataMailboxs : ApiArrowInterface
		{

			public long				id;
			public int				tab;
			public int				keep;
			public int				read;
			public int				protection;
			public int				receipted;
			public string			title;
			public string			body;
			public string			from;
			public int				fromId;
			public int				receiveTime;
			public int				deleteTime;
			public int				fixedKind;

			public JSONDataMailboxsFixedDetail fixedDetail;

			public JSONDataMailboxsReceipt receipt;

			public static JSONDataMailboxs Parse(JSONObject json)
			{
				if (  !ApiArrowMailboxGetMailReceive.IsEmptyObject(json) ) 
				{
					JSONDataMailboxs data = new JSONDataMailboxs();
					data.Read(json);
					return data;
				}
				else
				{
					return null;
				}
			}


			public void Read(JSONObject json)
			{
				// Only id is read as a long; the other numeric fields go through CastInt.
				id					= CastLong( json["id"] );
				tab					= CastInt( json["tab"] );
				keep				= CastInt( json["keep"] );
				read				= CastInt( json["read"] );
				protection			= CastInt( json["protection"] );
				receipted			= CastInt( json["receipted"] );
				title				= json["title"].Str;
				body				= json["body"].Str;
				from				= json["from"].Str;
				fromId				= CastInt( json["fromId"] );
				receiveTime			= CastInt( json["receiveTime"] );
				deleteTime			= CastInt( json["deleteTime"] );
				fixedKind			= CastInt( json["fixedKind"] );
				// The nested .Obj is passed on, and an empty {} leaves fixedDetail null; receipt
				// on the next line works the same way.
				fixedDetail			= JSONDataMailboxsFixedDetail.Parse( json["fixedDetail"].Obj );
				receipt				= JSONDataMailboxsReceipt.Parse( json["receipt"].Obj );

			}


			public JSONObject ToJSONObject()
			{
				JSONObject obj = new JSONObject();

				obj["id"]							= id;
				obj["tab"]							= tab;
				obj["keep"]							= keep;
				obj["read"]							= read;
				obj["protection"]					= protection;
				obj["receipted"]					= receipted;
				obj["title"]						= title;
				obj["body"]							= body;
				obj["from"]							= from;
				obj["fromId"]						= fromId;
				obj["receiveTime"]					= receiveTime;
				obj["deleteTime"]					= deleteTime;
				obj["fixedKind"]					= fixedKind;
				// An empty object is written when fixedDetail or receipt is null, matching what
				// Parse reads back as null.
				obj["fixedDetail"]					= fixedDetail != null ? fixedDetail.ToJSONObject() : new JSONObject();
				obj["receipt"]						= receipt != null ? receipt.ToJSONObject() : new JSONObject();

				return obj;
			}

		}

		public class JSONDataMailboxsFixedDetail : ApiArrowInterface
		{

			public int				titleId;
			public int				bodyId;
			public string			titleJson;
			public string			bodyJson;

			public static JSONDataMailboxsFixedDetail Parse(JSONObject json)
			{
				if (  !ApiArrowMailboxGetMailReceive.IsEmptyObject(json) ) 
				{
					JSONDataMailboxsFixedDetail data = new JSONDataMailboxsFixedDetail();
					data.Read(json);
					return data;
				}
				else
				{
					return null;
				}
			}


			public void Read(JSONObject json)
			{
				titleId				= CastInt( json["titleId"] );
				bodyId				= CastInt( json["bodyId"] );
				titleJson			= json["titleJson"].Str;
				bodyJson			= json["bodyJson"].Str;

			}


			public JSONObject ToJSONObject()
			{
				JSONObject obj = new JSONObject();

				obj["titleId"]						= titleId;
				obj["bodyId"]						= bodyId;
				obj["titleJson"]					= titleJson;
				obj["bodyJson"]						= bodyJson;

				return obj;
			}

		}

		public class JSONDataMailboxsReceipt : ApiArrowInterface
		{

			public int				gem;
			public int				money;
			public int				moneyArena;
			public int				moneyGuild;

			public JSONDataMailboxsReceiptSoulStone soulStone;

			public List<JSONDataMailboxsReceiptItems>		items;

			public static JSONDataMailboxsReceipt Parse(JSONObject json)
			{
				if (  !ApiArrowMailboxGetMailReceive.IsEmptyObject(json) ) 
				{
					JSONDataMailboxsReceipt data = new JSONDataMailboxsReceipt();
					data.Read(json);
					return data;
				}
				else
				{
					return null;
				}
			}


			public void Read(JSONObject json)
			{
				gem					= CastInt( json["gem"] );
				money				= CastInt( json["money"] );
				moneyArena			= CastInt( json["moneyArena"] );
				moneyGuild			= CastInt( json["moneyGuild"] );
				soulStone			= JSONDataMailboxsReceiptSoulStone.Parse( json["soulStone"].Obj );
				items = new List<JSONDataMailboxsReceiptItems>();
				// Each element of "items" becomes a JSONDataMailboxsReceiptItems, or null if that
				// element is {}.
				foreach ( JSONValue jItems in json["items"].Array )
				{
					items.Add( JSONDataMailboxsReceiptItems.Parse(jItems.Obj) );
				}

			}


			public JSONObject ToJSONObject()
			{
				JSONObject obj = new JSONObject();

				obj["gem"]							= gem;
				obj["money"]						= money;
				obj["moneyArena"]					= moneyArena;
				obj["moneyGuild"]					= moneyGuild;
				// An empty object is written when soulStone is null, as Parse leaves it for an empty
				// object.
				obj["soulStone"]					= soulStone != null ? soulStone.ToJSONObject() : new JSONObject();

				obj["items"] = new JSONArray();
				// items must be non-null, which holds after Read, and must contain no null
				// entries.
				foreach( var item in items )
				{
					obj["items"].Array.Add( item.ToJSONObject() );
				}

				return obj;
			}

		}

		public class JSONDataMailboxsReceiptSoulStone : ApiArrowInterface
		{

			public int				id;
			public int				num;

			public static JSONDataMailboxsReceiptSoulStone Parse(JSONObject json)
			{
				if (  !ApiArrowMailboxGetMailReceive.IsEmptyObject(json) ) 
				{
					JSONDataMailboxsReceiptSoulStone data = new JSONDataMailboxsReceiptSoulStone();
					data.Read(json);
					return data;
				}
				else
				{
					return null;
				}
			}


			public void Read(JSONObject json)
			{
				id					= CastInt( json["id"] );
				num					= CastInt( json["num"] );

			}


			public JSONObject ToJSONObject()
			{
				JSONObject obj = new JSONObject();

				obj["id"]							= id;
				obj["num"]							= num;

				return obj;
			}

		}

		public class JSONDataMailboxsReceiptItems : ApiArrowInterface
		{

			public int				id;
			public int				num;

			public static JSONDataMailboxsReceiptItems Parse(JSONObject json)
			{
				if (  !ApiArrowMailboxGetMailReceive.IsEmptyObject(json) ) 
				{
					JSONDataMailboxsReceiptItems data = new JSONDataMailboxsReceiptItems();
					data.Read(json);
					return data;
				}
				else
				{
					return null;
				}
			}


			public void Read(JSONObject json)
			{
				id					= CastInt( json["id"] );
				num					= CastInt( json["num"] );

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
