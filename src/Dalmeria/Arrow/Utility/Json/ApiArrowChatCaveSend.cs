/*
 * Maps a JSON body with defenseId, kind, a to list of ids and message onto JSONData and back.
 * ParseString expects a top-level array and fills Data with one entry per element, while
 * ParseStringOne expects a single object. Read pulls each numeric key through CastInt or CastLong,
 * so numbers may arrive either as JSON numbers or as numeric strings, and ToJSONObject writes them
 * back as doubles.
 */
#pragma warning disable 109
using System.Linq;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
  public class ApiArrowChatCaveSend
  {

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
      public long defenseId;
      public int kind;
      public List<long> to;
      public string message;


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
        defenseId = CastLong(json["defenseId"]);
        kind = CastInt(json["kind"]);
        // The list is rebuilt on every Read, so reading into the same instance twice keeps only
        // the second to array.
        to = new List<long>();
        foreach(var value in json["to"].Array)
        {
          to.Add(CastLong(value));
        }
        message = json["message"].Str;
      }

      public JSONObject ToJSONObject()
      {
        var json = new JSONObject();
        // Every number is stored as a double, so a long id is exact only up to 2^53;
        // 9007199254740993 would come back as 9007199254740992.
        json["defenseId"] = (double)this.defenseId;
        json["kind"] = (double)this.kind;
        json["to"] = new JSONArray();
        foreach(var value in this.to)
        {
          json["to"].Array.Add((double)value);
        }
        json["message"] = this.message;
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
        return false;
      }
    }

    static int CastInt(JSONValue json)
    {
      return json.Str != null ? int.Parse(json.Str) : (int)json.Number;
    }

    static long CastLong(JSONValue json)
    {
      // A string is parsed with long.Parse, which throws on text such as "12a" or on an
      // out-of-range value; a number is truncated, so 7.9 gives 7.
      return json.Str != null ? long.Parse(json.Str) : (long)json.Number;
    }

    static System.DateTime StringToDateTime(JSONValue json)
    {
      System.DateTime time = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
      return time.AddSeconds((double)CastLong(json));
    }
    static object DeserializeString(string jsonString)
    {
      jsonString = jsonString.TrimStart();
      // An empty or blank string has no first character after trimming, so this index throws
      // before any parsing.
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
