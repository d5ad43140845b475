/*
 * Reads a chat list reply into a tree of typed objects and can write it back out. A top-level
 * JSONData holds the chatList plus writeNumMax and writeNum; each JSONDataChatList entry holds
 * sender details, a to list of JSONDataChatListTo recipients and one JSONDataChatListSub with unit
 * and battle fields. Each type follows the same pattern: a static Parse that returns null for an
 * empty object, a Read that copies keys into fields, and a ToJSONObject that writes the same keys
 * back with numbers as doubles. Parsing runs top-down, each Read calling the Parse of the next
 * level.
 */
#pragma warning disable 109
using System.Linq;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
  public class ApiArrowChatChatListReceive
  {

    /// <summary>
    /// Null until Parse or ParseString runs; Data returns this same list.
    /// </summary>
    public List<JSONData> m_data = null;

    public List<JSONData> Data
    {
      get { return m_data; }
    }

    public void ParseString(string jsonString) 
    {
      var json = (JSONArray)DeserializeString(jsonString);
      Parse(json);
    } 
    public void Parse(JSONArray json)
    {
      m_data = new List<JSONData>();
      foreach(var jsonValue in json) 
      {
        // Each element is read as an object; an element that is {} yields a null entry, so callers
        // of Data must allow for nulls.
        JSONData tData = JSONData.Parse(jsonValue.Obj);
        m_data.Add(tData);
      }
    }


    public static JSONData ParseStringOne(string jsonString) 
    {
      JSONObject json = (JSONObject)DeserializeString(jsonString);
      return ParseOne(json);
    } 
    public static JSONData ParseOne(JSONObject value)
    {
      JSONData json = JSONData.Parse(value);
      return json;
    }


    public class JSONData : ApiArrowInterface
    {
      public List<JSONDataChatList> chatList;
      public int writeNumMax;
      public int writeNum;


      public static JSONData Parse(JSONObject json)
      {
        if(!IsEmptyObject(json))
        {
          var value = new JSONData();
          value.Read(json);
          return value;
      }
      return null;
      }

      public void Read(JSONObject json)
      {
        // An empty chatList array gives an empty list, not null; an entry that is {} is stored as
        // null.
        chatList = new List<JSONDataChatList>();
        foreach(var value in json["chatList"].Array)
        {
          chatList.Add(JSONDataChatList.Parse(value.Obj));
        }
        writeNumMax = CastInt(json["writeNumMax"]);
        writeNum = CastInt(json["writeNum"]);
      }

      public JSONObject ToJSONObject()
      {
        var json = new JSONObject();
        json["chatList"] = new JSONArray();
        foreach(var value in this.chatList)
        {
          // Each element must be non-null here, as ToJSONObject is called on it directly.
          json["chatList"].Array.Add(value.ToJSONObject());
        }
        json["writeNumMax"] = (double)this.writeNumMax;
        json["writeNum"] = (double)this.writeNum;
        return json;
      }
    }
    public class JSONDataChatList : ApiArrowInterface
    {
      public long userId;
      public int world;
      public int kind;
      public List<JSONDataChatListTo> to;
      public int guild;
      public string message;
      public string link;
      public JSONDataChatListSub sub;
      public int write_time;
      public string name;
      public int icon;
      public int vip;
      public int level;
      public string guildName;


      public static JSONDataChatList Parse(JSONObject json)
      {
        if(!IsEmptyObject(json))
        {
          var value = new JSONDataChatList();
          value.Read(json);
          return value;
      }
      return null;
      }

      public void Read(JSONObject json)
      {
        // Ids go through CastLong, while world, kind, guild, icon, vip and level go through
        // CastInt; a string such as "12345678901" parses as an id, but the same text in an int
        // field throws OverflowException.
        userId = CastLong(json["userId"]);
        world = CastInt(json["world"]);
        kind = CastInt(json["kind"]);
        to = new List<JSONDataChatListTo>();
        foreach(var value in json["to"].Array)
        {
          // Recipients that are {} become null entries here, and ToJSONObject needs every entry
          // non-null to write the list back.
          to.Add(JSONDataChatListTo.Parse(value.Obj));
        }
        guild = CastInt(json["guild"]);
        message = json["message"].Str;
        link = json["link"].Str;
        // An empty sub object gives null here; ToJSONObject writes it back as an empty object.
        sub = JSONDataChatListSub.Parse(json["sub"].Obj);
        write_time = CastInt(json["write_time"]);
        name = json["name"].Str;
        icon = CastInt(json["icon"]);
        vip = CastInt(json["vip"]);
        level = CastInt(json["level"]);
        guildName = json["guildName"].Str;
      }

      public JSONObject ToJSONObject()
      {
        var json = new JSONObject();
        // userId is cast to double for output, which is exact for ids up to 2^53.
        json["userId"] = (double)this.userId;
        json["world"] = (double)this.world;
        json["kind"] = (double)this.kind;
        json["to"] = new JSONArray();
        foreach(var value in this.to)
        {
          json["to"].Array.Add(value.ToJSONObject());
        }
        json["guild"] = (double)this.guild;
        json["message"] = this.message;
        json["link"] = this.link;
        json["sub"] = this.sub != null ? this.sub.ToJSONObject() : new JSONObject();
        json["write_time"] = (double)this.write_time;
        json["name"] = this.name;
        json["icon"] = (double)this.icon;
        json["vip"] = (double)this.vip;
        json["level"] = (double)this.level;
        json["guildName"] = this.guildName;
        return json;
      }
    }
    public class JSONDataChatListTo : ApiArrowInterface
    {
      public long userId;
      public string name;
      public int icon;
      public int vip;
      public int level;


      public static JSONDataChatListTo Parse(JSONObject json)
      {
        // IsEmptyObject is given a JSONObject, so only its object branch applies: {} gives null
        // and any key at all gives a new instance.
        if(!IsEmptyObject(json))
        {
          var value = new JSONDataChatListTo();
          value.Read(json);
          return value;
      }
      return null;
      }

      public void Read(JSONObject json)
      {
        userId = CastLong(json["userId"]);
        name = json["name"].Str;
        icon = CastInt(json["icon"]);
        vip = CastInt(json["vip"]);
        level = CastInt(json["level"]);
      }

      public JSONObject ToJSONObject()
      {
        var json = new JSONObject();
        json["userId"] = (double)this.userId;
        json["name"] = this.name;
        json["icon"] = (double)this.icon;
        json["vip"] = (double)this.vip;
        json["level"] = (double)this.level;
        return json;
      }
    }
    public class JSONDataChatListSub : ApiArrowInterface
    {
      public int action;
      public string transactionId;
      public long defenseId;
      public int kind;
      public List<int> unitIds;
      public List<int> evolveLvs;
      public List<int> promoteLvs;
      public List<int> levels;
      public long enemyUserId;
      public int battleStartTime;
      public int stageNo;
      public int power;


      public static JSONDataChatListSub Parse(JSONObject json)
      {
        if(!IsEmptyObject(json))
        {
          var value = new JSONDataChatListSub();
          value.Read(json);
          return value;
      }
      return null;
      }

      public void Read(JSONObject json)
      {
        action = CastInt(json["action"]);
        transactionId = json["transactionId"].Str;
        defenseId = CastLong(json["defenseId"]);
        kind = CastInt(json["kind"]);
        unitIds = new List<int>();
        foreach(var value in json["unitIds"].Array)
        {
          // Each element goes through CastInt, so an array may mix numbers and numeric strings;
          // [3, "4"] gives 3 and 4.
          unitIds.Add(CastInt(value));
        }
        evolveLvs = new List<int>();
        foreach(var value in json["evolveLvs"].Array)
        {
          evolveLvs.Add(CastInt(value));
        }
        promoteLvs = new List<int>();
        foreach(var value in json["promoteLvs"].Array)
        {
          promoteLvs.Add(CastInt(value));
        }
        levels = new List<int>();
        foreach(var value in json["levels"].Array)
        {
          levels.Add(CastInt(value));
        }
        enemyUserId = CastLong(json["enemyUserId"]);
        // battleStartTime is read as an int, unlike the long ids, so a value sent as a string must
        // fit int.Parse's range or it throws.
        battleStartTime = CastInt(json["battleStartTime"]);
        stageNo = CastInt(json["stageNo"]);
        power = CastInt(json["power"]);
      }

      public JSONObject ToJSONObject()
      {
        // The keys written here mirror those in Read, and a fresh object is built on each call, so
        // renaming a key means changing both methods.
        var json = new JSONObject();
        json["action"] = (double)this.action;
        json["transactionId"] = this.transactionId;
        json["defenseId"] = (double)this.defenseId;
        json["kind"] = (double)this.kind;
        json["unitIds"] = new JSONArray();
        // Each of the four lists must be non-null here; Read always creates all four, so an
        // instance filled by Read meets this.
        foreach(var value in this.unitIds)
        {
          json["unitIds"].Array.Add((double)value);
        }
        json["evolveLvs"] = new JSONArray();
        foreach(var value in this.evolveLvs)
        {
          json["evolveLvs"].Array.Add((double)value);
        }
        json["promoteLvs"] = new JSONArray();
        foreach(var value in this.promoteLvs)
        {
          json["promoteLvs"].Array.Add((double)value);
        }
        json["levels"] = new JSONArray();
        foreach(var value in this.levels)
        {
          json["levels"].Array.Add((double)value);
        }
        json["enemyUserId"] = (double)this.enemyUserId;
        json["battleStartTime"] = (double)this.battleStartTime;
        json["stageNo"] = (double)this.stageNo;
        json["power"] = (double)this.power;
        return json;
      }
    }

    static bool IsEmptyObject(JSONValue value) 
    {
      if (value.Type == JSONValueType.Object)
      {
        JSONObject obj = value.Obj;
        int count = obj.Take(1).Count();
        return ( 0 == count );
      }
      else if (value.Type == JSONValueType.Array)
      {
        JSONArray arr = value.Array;
        return ( 0 == arr.Length );
      }
      else
      {
        // Any other type, including strings and numbers, is treated as not empty.
        return false;
      }
    }

    static int CastInt(JSONValue json)
    {
      return json.Str != null ? int.Parse(json.Str) : (int)json.Number;
    }

    static long CastLong(JSONValue json)
    {
      return json.Str != null ? long.Parse(json.Str) : (long)json.Number;
    }

    static System.DateTime StringToDateTime(JSONValue json)
    {
      System.DateTime time = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
      // The value is read as whole seconds since the Unix epoch in UTC; 86400 gives one day after
      // the epoch, and "90" gives 90 seconds after it.
      return time.AddSeconds((double)CastLong(json));
    }
    static object DeserializeString(string jsonString)
    {
      jsonString = jsonString.TrimStart();
      // Anything not starting with '[' after trimming, even text that is not JSON, is handed to
      // JSONObject.Parse.
      if (jsonString[0] == '[')
      {
        return JSONArray.Parse(jsonString);
      }
      else
      {
        return JSONObject.Parse(jsonString);
      }
    }

  }

}
