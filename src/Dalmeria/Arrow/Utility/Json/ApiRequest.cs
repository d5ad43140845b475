/*
 * Converts JSON text parsed by Boomlagoon.JSON into typed objects with public fields, and back
 * again, for four payload shapes. Every outer class follows the same path. ParseString trims the
 * text and picks array or object parsing from its first character. Parse or ParseOne then hands
 * each object to a nested JSONData.Parse, which returns null for an empty object and otherwise
 * calls Read to copy keys into fields, recursing through nested Parse methods for sub-objects and
 * arrays. ToJSONObject walks the same fields in the same key order to rebuild a JSONObject,
 * writing every integer as a double.
 */
using Boomlagoon.JSON;
using System;
using System.Collections.Generic;
using System.Linq;



namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary>
	/// ArrowApi
	/// </summary>
	public class ApiArrowSaleInfoReceive {
	    /// <summary>
	    /// Holds one entry per array element from the last Parse call. It is null until Parse or
	    /// ParseString runs, and an element that was an empty object is stored as a null entry
	    /// rather than skipped.
	    /// </summary>
	    public List<JSONData> m_data;
	    /// <summary>
	    /// Returns the list itself, not a copy, so changes a caller makes to it show up here.
	    /// </summary>
	    public List<JSONData> Data {
	        get { return m_data; }
	    }

	    /// <summary>
	    /// Expects text whose first non-whitespace character is '['. Text starting with '{' goes
	    /// down the object branch of DeserializeString, and the cast to JSONArray then fails.
	    /// </summary>
	    public void ParseString(string jsonString) {
	        var json	= (JSONArray)DeserializeString(jsonString);
	        Parse(json);
	    }

	    public void Parse(JSONArray json) {
	        // A fresh list is made on every call, so parsing twice discards the earlier results
	        // instead of appending to them.
	        m_data = new List<JSONData>();

	        foreach (var value in json) {
	          // Each array element is read through .Obj, so the array must hold objects; for an
	          // element such as {} JSONData.Parse returns null.
	          var temp		= JSONData.Parse(value.Obj);
	          m_data.Add(temp);
	        }
	    }

	    /// <summary>
	    /// The single-object counterpart of ParseString: it expects text starting with '{', stores
	    /// nothing in m_data, and returns null for "{}".
	    /// </summary>
	    public static JSONData ParseStringOne(string jsonString) {
	        var json	= (JSONObject)DeserializeString(jsonString);
	        return ParseOne(json);
	    }

	    public static JSONData ParseOne(JSONObject value) {
	        var temp	= JSONData.Parse(value);
	        return temp;
	    }

	    // ~~ Util ~~~~~~
	    private static bool IsEmptyObject(JSONValue value) {
	        // Reports whether a value has no content: an object with no keys or an array of length
	        // zero. Any other type, such as a number or string, counts as non-empty.
	        // Take(1).Count() stops after the first key instead of counting them all.
	        if (value.Type == JSONValueType.Object) {
	            var obj = value.Obj;
	            return 0 == obj.Take(1).Count();
	        }
	        if (value.Type == JSONValueType.Array) {
	            var array = value.Array;
	            return 0 == array.Length;
	        }
	        return false;
	    }
	    private static int CastInt(JSONValue json) {
	        var value = json;
	        var str = value.Str;
	        // Accepts both encodings of a number. When Str is null the value is taken as a JSON
	        // number and cast, which truncates toward zero (3.9 becomes 3). Otherwise the text
	        // goes to int.Parse, so "12" gives 12 and a non-numeric string throws FormatException.
	        return str == null ? (int)value.Number : int.Parse(value.Str);
	    }
	    private static long CastLong(JSONValue json) {
	        var value = json;
	        var str = value.Str;
	        // Same rule as CastInt but with a 64-bit result, so second counts beyond the int range
	        // survive.
	        return str == null ? (long)value.Number : long.Parse(value.Str);
	    }
	    private static DateTime StringToDateTime(JSONValue json) {
	        // Treats the value as whole seconds since the Unix epoch in UTC; for example, 86400
	        // yields midnight one day after the epoch, with Kind set to Utc.
	        return new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(CastLong(json));
	    }
	    private static object DeserializeString(string jsonString) {
	        // Leading whitespace is trimmed so the first-character test sees '[' or '{'. An empty
	        // or all-whitespace string makes jsonString[0] throw IndexOutOfRangeException.
	        jsonString = jsonString.TrimStart();
	        // Chooses the parser from the first character only; anything other than '[' is parsed
	        // as an object.
	        if (jsonString[0] == '[') {
	            var json = JSONArray.Parse(jsonString);
	            return json;
	        }
	        else {
	            var json = JSONObject.Parse(jsonString);
	            return json;
	        }
	    }

	    public class JSONData : ApiArrowInterface
	    {
	      /// <summary>
	      /// One entry per element of the "sales" array, kept in array order; an empty element
	      /// object becomes a null entry.
	      /// </summary>
	      public  List<JSONDataSales> sales;		/* Sales info. */
	      public  int accumulateVipPoint;		/* Accumulate VIP point. */

	      public static JSONData Parse(JSONObject json) {
	        // Every nested Parse method has this shape: an empty object ({}) returns null and Read
	        // is skipped; otherwise a new instance is filled by Read.
	        if (!IsEmptyObject(json)) {
	          var data = new JSONData();
	          data.Read(json);
	          return data;
	        }
	        return null;
	      }

	      public void Read(JSONObject json) {
	        sales = new List<JSONDataSales>();
	        // Requires a "sales" key holding an array, and each of its elements must be an object.
	        foreach (var valueSales in json["sales"].Array) {
	          sales.Add(JSONDataSales.Parse(valueSales.Obj));
	        }
	        accumulateVipPoint = CastInt(json["accumulateVipPoint"]);							// * /* Accumulate VIP point. */
	      }

	      /// <summary>
	      /// Builds the object with the same keys Read consumes, so the two round-trip: every int
	      /// converts to double exactly and CastInt's numeric branch turns it back.
	      /// </summary>
	      public JSONObject ToJSONObject() {
	        var json = new JSONObject();
	        json["sales"] = new JSONArray();
	        // Each list entry must be non-null here, because ToJSONObject is called on it
	        // directly.
	        foreach (var jsonSales in sales) {
	          json["sales"].Array.Add(jsonSales.ToJSONObject());
	        }
	        // Cast to double because the JSON value holds numbers as doubles; for example, 250 is
	        // written as 250.0 and read back as 250.
	        json["accumulateVipPoint"] = (double)accumulateVipPoint;
	        return json;
	      }
	    }

	    public class JSONDataSales : ApiArrowInterface
	    {
	      public  int saleId;		/* Sale ID. */
	      public  string productId;		/* Sale product ID. */
	      public  string fileName;		/* Sale file name. */
	      public  JSONDataSalesGem gem;		/* Gem info. */
	      public  string name;		/* Sale name. */
	      public  string detail;		/* Sale detail. */
	      public  int vipPoint;		/* VIP point. */
	      public  int deals;		/* Sale listing order. */
	      public  int orderNo;		/* File name listing order. */
	      public  int imageId;		/* Image file ID. */
	      public  int term;		/* Consecutive login bonus. */
	      public  int price;		/* Sale price. */
	      public  JSONDataSalesEvents events;		/* Event info. */
	      public  JSONDataSalesPack pack;		/* Pack info. */

	      public static JSONDataSales Parse(JSONObject json) {
	        if (!IsEmptyObject(json)) {
	          var data = new JSONDataSales();
	          data.Read(json);
	          return data;
	        }
	        return null;
	      }

	      /// <summary>
	      /// Integer keys go through CastInt, so each may arrive either as a number or as a numeric
	      /// string.
	      /// </summary>
	      public void Read(JSONObject json) {
	        saleId = CastInt(json["saleId"]);							// * /* Sale ID. */
	        productId = (json["productId"].Str);							// * /* Sale product ID. */
	        fileName = (json["fileName"].Str);							// * /* Sale file name. */
	        // The nested keys gem, events and pack are read through .Obj, so each must hold an
	        // object; an empty one leaves the field null.
	        gem = JSONDataSalesGem.Parse(json["gem"].Obj);
	        name = (json["name"].Str);							// * /* Sale name. */
	        detail = (json["detail"].Str);							// * /* Sale detail. */
	        vipPoint = CastInt(json["vipPoint"]);							// * /* VIP point. */
	        deals = CastInt(json["deals"]);							// * /* Sale listing order. */
	        orderNo = CastInt(json["orderNo"]);							// * /* File name listing order. */
	        imageId = CastInt(json["imageId"]);							// * /* Image file ID. */
	        term = CastInt(json["term"]);							// * /* Consecutive login bonus. */
	        price = CastInt(json["price"]);							// * /* Sale price. */
	        events = JSONDataSalesEvents.Parse(json["events"].Obj);
	        pack = JSONDataSalesPack.Parse(json["pack"].Obj);
	      }

	      /// <summary>
	      /// Expects gem, events and pack to be non-null, since their ToJSONObject is called
	      /// directly.
	      /// </summary>
	      public JSONObject ToJSONObject() {
	        var json = new JSONObject();
	        json["saleId"] = (double)saleId;
	        json["productId"] = productId;
	        json["fileName"] = fileName;
	        json["gem"] = gem.ToJSONObject();
	        json["name"] = name;
	        json["detail"] = detail;
	        json["vipPoint"] = (double)vipPoint;
	        json["deals"] = (double)deals;
	        json["orderNo"] = (double)orderNo;
	        json["imageId"] = (double)imageId;
	        json["term"] = (double)term;
	        json["price"] = (double)price;
	        json["events"] = events.ToJSONObject();
	        json["pack"] = pack.ToJSONObject();
	        return json;
	      }
	    }

	    public class JSONDataSalesGem : ApiArrowInterface
	    {
	      public  int baseGem;		/* Basic purchase gem count. */
	      public  int bonusGem;		/* Bonus gem count. */
	      public  int bonusGemVip;		/* VIP-2 bonus gem count. */

	      public static JSONDataSalesGem Parse(JSONObject json) {
	        if (!IsEmptyObject(json)) {
	          var data = new JSONDataSalesGem();
	          data.Read(json);
	          return data;
	        }
	        return null;
	      }

	      public void Read(JSONObject json) {
	        baseGem = CastInt(json["baseGem"]);							// * /* Basic purchase gem count. */
	        bonusGem = CastInt(json["bonusGem"]);							// * /* Bonus gem count. */
	        bonusGemVip = CastInt(json["bonusGemVip"]);							// * /* VIP-2 bonus gem count. */
	      }

	      public JSONObject ToJSONObject() {
	        var json = new JSONObject();
	        json["baseGem"] = (double)baseGem;
	        json["bonusGem"] = (double)bonusGem;
	        json["bonusGemVip"] = (double)bonusGemVip;
	        return json;
	      }
	    }

	    public class JSONDataSalesEvents : ApiArrowInterface
	    {
	      public  int id;		/* Event ID. */
	      public  int from;		/* Event start time. (UNIX TIME second) */
	      public  int to;		/* Event end time. (UNIX TIME second) */
	      public  List<JSONDataSalesEventsItems> items;		/* Attachment item list. */
	      public  int unitId;		/* Drop item unit ID. */
	      public  int money;		/* Drop gold count. */
	      public  int vipPoint;		/* Drop VIP point. */
	      public  int limitNum;		/* Drop pack max purchase count. */

	      public static JSONDataSalesEvents Parse(JSONObject json) {
	        if (!IsEmptyObject(json)) {
	          var data = new JSONDataSalesEvents();
	          data.Read(json);
	          return data;
	        }
	        return null;
	      }

	      public void Read(JSONObject json) {
	        id = CastInt(json["id"]);							// * /* Event ID. */
	        // Kept as raw int seconds rather than a DateTime; turning one into a point in time
	        // takes the epoch offset that StringToDateTime applies.
	        from = CastInt(json["from"]);							// * /* Event start time. (UNIX TIME second) */
	        to = CastInt(json["to"]);							// * /* Event end time. (UNIX TIME second) */
	        items = new List<JSONDataSalesEventsItems>();
	        // Each element of "items" becomes one entry, in order; an empty element object becomes
	        // null.
	        foreach (var valueItems in json["items"].Array) {
	          items.Add(JSONDataSalesEventsItems.Parse(valueItems.Obj));
	        }
	        unitId = CastInt(json["unitId"]);							// * /* Drop item unit ID. */
	        money = CastInt(json["money"]);							// * /* Drop gold count. */
	        vipPoint = CastInt(json["vipPoint"]);							// * /* Drop VIP point. */
	        limitNum = CastInt(json["limitNum"]);							// * /* Drop pack max purchase count. */
	      }

	      /// <summary>
	      /// Mirrors Read key for key, rebuilding "items" as a new array from the list.
	      /// </summary>
	      public JSONObject ToJSONObject() {
	        var json = new JSONObject();
	        json["id"] = (double)id;
	        json["from"] = (double)from;
	        json["to"] = (double)to;
	        json["items"] = new JSONArray();
	        foreach (var jsonItems in items) {
	          json["items"].Array.Add(jsonItems.ToJSONObject());
	        }
	        json["unitId"] = (double)unitId;
	        json["money"] = (double)money;
	        json["vipPoint"] = (double)vipPoint;
	        json["limitNum"] = (double)limitNum;
	        return json;
	      }
	    }

	    public class JSONDataSalesEventsItems : ApiArrowInterface
	    {
	      public  int id;		/* item ID */
	      public  int num;		/* number possessed */

	      public static JSONDataSalesEventsItems Parse(JSONObject json) {
	        if (!IsEmptyObject(json)) {
	          var data = new JSONDataSalesEventsItems();
	          data.Read(json);
	          return data;
	        }
	        return null;
	      }

	      public void Read(JSONObject json) {
	        id = CastInt(json["id"]);							// * /* item ID */
	        num = CastInt(json["num"]);							// * /* number possessed */
	      }

	      public JSONObject ToJSONObject() {
	        var json = new JSONObject();
	        json["id"] = (double)id;
	        json["num"] = (double)num;
	        return json;
	      }
	    }

	    public class JSONDataSalesPack : ApiArrowInterface
	    {
	      public  int limitDate;		/* Max purchase count. */
	      public  int limitLevel;		/* VIP level. */
	      public  string fileName;		/* File name. */

	      public static JSONDataSalesPack Parse(JSONObject json) {
	        if (!IsEmptyObject(json)) {
	          var data = new JSONDataSalesPack();
	          data.Read(json);
	          return data;
	        }
	        return null;
	      }

	      public void Read(JSONObject json) {
	        limitDate = CastInt(json["limitDate"]);							// * /* Max purchase count. */
	        limitLevel = CastInt(json["limitLevel"]);							// * /* VIP level. */
	        fileName = (json["fileName"].Str);							// * /* File name. */
	      }

	      public JSONObject ToJSONObject() {
	        var json = new JSONObject();
	        json["limitDate"] = (double)limitDate;
	        json["limitLevel"] = (double)limitLevel;
	        json["fileName"] = fileName;
	        return json;
	      }
	    }
	}

	/// <summary>
	/// ArrowApi
	/// </summary>
	public class ApiArrowSaleInfoSend {
	    /// <summary>
	    /// Same parsing flow as the sale list class above, but each element carries only the os
	    /// code.
	    /// </summary>
	    public List<JSONData> m_data;
	    public List<JSONData> Data {
	        get { return m_data; }
	    }

	    public void ParseString(string jsonString) {
	        var json	= (JSONArray)DeserializeString(jsonString);
	        Parse(json);
	    }

	    public void Parse(JSONArray json) {
	        m_data = new List<JSONData>();

	        foreach (var value in json) {
	          var temp		= JSONData.Parse(value.Obj);
	          m_data.Add(temp);
	        }
	    }

	    public static JSONData ParseStringOne(string jsonString) {
	        var json	= (JSONObject)DeserializeString(jsonString);
	        return ParseOne(json);
	    }

	    public static JSONData ParseOne(JSONObject value) {
	        var temp	= JSONData.Parse(value);
	        return temp;
	    }

	    // ~~ Util ~~~~~~
	    private static bool IsEmptyObject(JSONValue value) {
	        // Identical to the helper in the sale list class. A separate copy is needed because
	        // the nested JSONData here calls it as a private member of this enclosing class.
	        if (value.Type == JSONValueType.Object) {
	            var obj = value.Obj;
	            return 0 == obj.Take(1).Count();
	        }
	        if (value.Type == JSONValueType.Array) {
	            var array = value.Array;
	            return 0 == array.Length;
	        }
	        return false;
	    }
	    private static int CastInt(JSONValue json) {
	        var value = json;
	        var str = value.Str;
	        return str == null ? (int)value.Number : int.Parse(value.Str);
	    }
	    private static long CastLong(JSONValue json) {
	        var value = json;
	        var str = value.Str;
	        return str == null ? (long)value.Number : long.Parse(value.Str);
	    }
	    private static DateTime StringToDateTime(JSONValue json) {
	        return new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(CastLong(json));
	    }
	    private static object DeserializeString(string jsonString) {
	        jsonString = jsonString.TrimStart();
	        if (jsonString[0] == '[') {
	            var json = JSONArray.Parse(jsonString);
	            return json;
	        }
	        else {
	            var json = JSONObject.Parse(jsonString);
	            return json;
	        }
	    }

	    public class JSONData : ApiArrowInterface
	    {
	      public  int os;		/* Sale target Android or iOS. 1:Android, 2:iOS */

	      public static JSONData Parse(JSONObject json) {
	        if (!IsEmptyObject(json)) {
	          var data = new JSONData();
	          data.Read(json);
	          return data;
	        }
	        return null;
	      }

	      public void Read(JSONObject json) {
	        // CastInt accepts the code as 1 or "1"; a value other than 1 or 2 is stored unchanged,
	        // since nothing here checks it.
	        os = CastInt(json["os"]);							// * /* Sale target Android or iOS. 1:Android, 2:iOS */
	      }

	      public JSONObject ToJSONObject() {
	        var json = new JSONObject();
	        // Writes 1 as 1.0, and the resulting object holds only the os key.
	        json["os"] = (double)os;
	        return json;
	      }
	    }
	}

	/// <summary>
	/// ArrowApi
	/// </summary>
	public class ApiArrowSharedBuyCoinCommitReceive {
	    /// <summary>
	    /// Array elements parse into JSONData instances that carry no fields, so the list records
	    /// only how many elements there were and which were empty (null).
	    /// </summary>
	    public List<JSONData> m_data;
	    public List<JSONData> Data {
	        get { return m_data; }
	    }

	    public void ParseString(string jsonString) {
	        var json	= (JSONArray)DeserializeString(jsonString);
	        Parse(json);
	    }

	    public void Parse(JSONArray json) {
	        m_data = new List<JSONData>();

	        foreach (var value in json) {
	          var temp		= JSONData.Parse(value.Obj);
	          m_data.Add(temp);
	        }
	    }

	    public static JSONData ParseStringOne(string jsonString) {
	        var json	= (JSONObject)DeserializeString(jsonString);
	        return ParseOne(json);
	    }

	    public static JSONData ParseOne(JSONObject value) {
	        var temp	= JSONData.Parse(value);
	        return temp;
	    }

	    // ~~ Util ~~~~~~
	    private static bool IsEmptyObject(JSONValue value) {
	        if (value.Type == JSONValueType.Object) {
	            var obj = value.Obj;
	            return 0 == obj.Take(1).Count();
	        }
	        if (value.Type == JSONValueType.Array) {
	            var array = value.Array;
	            return 0 == array.Length;
	        }
	        return false;
	    }
	    private static int CastInt(JSONValue json) {
	        var value = json;
	        var str = value.Str;
	        return str == null ? (int)value.Number : int.Parse(value.Str);
	    }
	    private static long CastLong(JSONValue json) {
	        var value = json;
	        var str = value.Str;
	        return str == null ? (long)value.Number : long.Parse(value.Str);
	    }
	    private static DateTime StringToDateTime(JSONValue json) {
	        return new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(CastLong(json));
	    }
	    private static object DeserializeString(string jsonString) {
	        jsonString = jsonString.TrimStart();
	        if (jsonString[0] == '[') {
	            var json = JSONArray.Parse(jsonString);
	            return json;
	        }
	        else {
	            var json = JSONObject.Parse(jsonString);
	            return json;
	        }
	    }

	    public class JSONData : ApiArrowInterface
	    {

	      public static JSONData Parse(JSONObject json) {
	        // An empty object returns null, while any non-empty object returns an instance, since
	        // Read copies nothing from it.
	        if (!IsEmptyObject(json)) {
	          var data = new JSONData();
	          data.Read(json);
	          return data;
	        }
	        return null;
	      }

	      /// <summary>
	      /// No keys are read; the contents of a non-empty object are ignored.
	      /// </summary>
	      public void Read(JSONObject json) {
	      }

	      /// <summary>
	      /// Always returns an empty object, and passing that result back to Parse gives null.
	      /// </summary>
	      public JSONObject ToJSONObject() {
	        var json = new JSONObject();
	        return json;
	      }
	    }
	}

	/// <summary>
	/// ArrowApi
	/// </summary>
	public class ApiArrowSharedBuyCoinCommitSend {
	    /// <summary>
	    /// Same flow again; each element carries a single count under "num".
	    /// </summary>
	    public List<JSONData> m_data;
	    public List<JSONData> Data {
	        get { return m_data; }
	    }

	    public void ParseString(string jsonString) {
	        var json	= (JSONArray)DeserializeString(jsonString);
	        Parse(json);
	    }

	    public void Parse(JSONArray json) {
	        m_data = new List<JSONData>();

	        foreach (var value in json) {
	          var temp		= JSONData.Parse(value.Obj);
	          m_data.Add(temp);
	        }
	    }

	    public static JSONData ParseStringOne(string jsonString) {
	        var json	= (JSONObject)DeserializeString(jsonString);
	        return ParseOne(json);
	    }

	    public static JSONData ParseOne(JSONObject value) {
	        var temp	= JSONData.Parse(value);
	        return temp;
	    }

	    // ~~ Util ~~~~~~
	    private static bool IsEmptyObject(JSONValue value) {
	        // Same emptiness rule as the other copies: {} and [] count as empty, and any other
	        // value counts as present.
	        if (value.Type == JSONValueType.Object) {
	            var obj = value.Obj;
	            return 0 == obj.Take(1).Count();
	        }
	        if (value.Type == JSONValueType.Array) {
	            var array = value.Array;
	            return 0 == array.Length;
	        }
	        return false;
	    }
	    private static int CastInt(JSONValue json) {
	        var value = json;
	        var str = value.Str;
	        return str == null ? (int)value.Number : int.Parse(value.Str);
	    }
	    private static long CastLong(JSONValue json) {
	        var value = json;
	        var str = value.Str;
	        return str == null ? (long)value.Number : long.Parse(value.Str);
	    }
	    private static DateTime StringToDateTime(JSONValue json) {
	        return new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(CastLong(json));
	    }
	    private static object DeserializeString(string jsonString) {
	        jsonString = jsonString.TrimStart();
	        if (jsonString[0] == '[') {
	            var json = JSONArray.Parse(jsonString);
	            return json;
	        }
	        else {
	            var json = JSONObject.Parse(jsonString);
	            return json;
	        }
	    }

	    public class JSONData : ApiArrowInterface
	    {
	      public  int num;		/* Number of buys. */

	      public static JSONData Parse(JSONObject json) {
	        if (!IsEmptyObject(json)) {
	          var data = new JSONData();
	          data.Read(json);
	          return data;
	        }
	        return null;
	      }

	      public void Read(JSONObject json) {
	        // A numeric string such as "3" parses to 3, and a non-numeric string such as "x"
	        // throws FormatException.
	        num = CastInt(json["num"]);							// * /* Number of buys. */
	      }

	      public JSONObject ToJSONObject() {
	        var json = new JSONObject();
	        // Written back as a double, so 3 becomes 3.0 and reads back as 3 through CastInt.
	        json["num"] = (double)num;
	        return json;
	      }
	    }
	}
}
