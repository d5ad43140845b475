/*
 * Turns a JSON reply into JSONData items. ParseString reads a top-level array into the Data list,
 * while ParseStringOne reads a single object and returns it without touching that list. Both
 * routes go through DeserializeString, which picks array or object parsing from the first
 * non-blank character, and then through JSONData.Parse, which yields null for an empty object. The
 * item type reads no keys, so each parsed entry carries no fields and ToJSONObject gives back an
 * empty object.
 */
#pragma warning disable 109
using System.Linq;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
  public class ApiArrowChatCaveReceive
  {

    /// <summary>
    /// Stays null until Parse runs; each Parse call replaces it with a new list rather than
    /// appending to the old one.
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
      // Empty objects are added as null entries, so the list count matches the array length; for
      // example [{}, {"a":1}] gives [null, item].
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
      }

      public JSONObject ToJSONObject()
      {
        var json = new JSONObject();
        return json;
      }
    }

    static bool IsEmptyObject(JSONValue value) 
    {
      if (value.Type == JSONValueType.Object)
      {
        JSONObject obj = value.Obj;
        // Take(1) stops after the first pair, so emptiness is known without walking the whole
        // object.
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
