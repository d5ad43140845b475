/*
 * Carries a single kind value to and from JSON for the chat list request. ParseString reads a
 * top-level array into Data, one JSONData per element, and ParseStringOne reads one object.
 * ToJSONObject builds a fresh object holding only kind.
 */
#pragma warning disable 109
using System.Linq;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
  public class ApiArrowChatChatListSend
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
      // Each call starts a new list, so earlier results in Data are dropped.
      m_data = new List<JSONData>();
      foreach(var jsonValue in json) 
      {
        JSONData tData = JSONData.Parse(jsonValue.Obj);
        m_data.Add(tData);
      }
    }


    public static JSONData ParseStringOne(string jsonString) 
    {
      // The cast needs an object body; input beginning with '[' comes back as a JSONArray and the
      // cast throws InvalidCastException.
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
      public int kind;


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
        // kind may arrive as 2 or "2"; both give 2, while 2.7 is truncated to 2.
        kind = CastInt(json["kind"]);
      }

      public JSONObject ToJSONObject()
      {
        var json = new JSONObject();
        // kind is written back as a double, so a value read from "2" goes out as the number 2, not
        // as a string.
        json["kind"] = (double)this.kind;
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
      return json.Str != null ? long.Parse(json.Str) : (long)json.Number;
    }

    static System.DateTime StringToDateTime(JSONValue json)
    {
      System.DateTime time = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
      // The input is whole seconds since the Unix epoch in UTC; a string such as "60" is parsed
      // first, giving one minute after the epoch.
      return time.AddSeconds((double)CastLong(json));
    }
    static object DeserializeString(string jsonString)
    {
      jsonString = jsonString.TrimStart();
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
