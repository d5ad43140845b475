/*
 * Converts between JSON text and request bodies that each carry one unitId. ParseString and
 * ParseStringOne trim the text, choose array or object parsing by its first character, and pass
 * each object to JSONData.Parse. That returns null for an empty object and otherwise reads unitId
 * through CastInt, while ToJSONObject writes the id back.
 */
namespace Dalmeria.Arrow.Utility.Json
{

using System;
// ApiArrowUnitEvolveSend
// 
// データ送付の形の生成

/// <summary>
/// 進化をするメソッド
/// 
/// </summary>
public class ApiArrowUnitEvolveSend
{
    /// <summary>
    /// Request body for evolving (or unlocking) one unit.
    /// </summary>
    public class JSONData :ApiArrowInterface {
        /// <summary>
        /// ユニットID
        /// 
        /// </summary>
        public int unitId;
        
        public static JSONData Parse(Boomlagoon.JSON.JSONObject json)
        {
            // An empty object gives null rather than a record with unitId 0.
            if(!IsEmptyObject(json)) {
                JSONData data = new JSONData();
                data.Read(json);
                return data;
            }
            return null;
        }

        public void Read(Boomlagoon.JSON.JSONObject json)
        {
            
                this.unitId = CastInt(json["unitId"]); 
            
        }
        
        public Boomlagoon.JSON.JSONObject ToJSONObject()
        {
            Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject();
            
                json["unitId"] = this.unitId;
            
            return json;
        }
    }

    public System.Collections.Generic.List<JSONData> m_data;
    
    public System.Collections.Generic.List<JSONData> Data {
        get {
            return this.m_data;
        }
    }

    public void ParseString(string jsonString)
    {
        // The text must start with '[': for any other first character DeserializeString returns a
        // JSONObject, and this cast throws.
        Boomlagoon.JSON.JSONArray json = (Boomlagoon.JSON.JSONArray)DeserializeString(jsonString);
        this.Parse(json);
    }

    public void Parse(Boomlagoon.JSON.JSONArray json)
    {
        this.m_data = new System.Collections.Generic.List<JSONData>();
        // Nulls from empty elements are added too, so Data has exactly as many entries as the
        // array has elements.
        foreach(var elm in json) {
            JSONData d = JSONData.Parse(elm.Obj);
            this.m_data.Add(d);
        }
    }
    

    public static JSONData ParseStringOne(string jsonString)
    {
        Boomlagoon.JSON.JSONObject json = (Boomlagoon.JSON.JSONObject)DeserializeString(jsonString);
        return ParseOne(json);
    }

    public static JSONData ParseOne(Boomlagoon.JSON.JSONObject value)
    {
        JSONData data = JSONData.Parse(value);
        return data;
    }

    static bool IsEmptyObject(Boomlagoon.JSON.JSONValue value)
    {
        if (value.Type == Boomlagoon.JSON.JSONValueType.Object)
        {
            var nonNullData = value.Obj;
            // Take(1) finds out whether any key exists without counting every key.
            return (0 == System.Linq.Enumerable.Count(System.Linq.Enumerable.Take(nonNullData, 1)));
        }
        else if (value.Type == Boomlagoon.JSON.JSONValueType.Array)
        {
            var nonNullData = value.Array;
            return 0 == nonNullData.Length;
        }
        return false;
    }
    
    /// <summary>
    /// Quoted numbers go through Int32.Parse; plain numbers are truncated.
    /// </summary>
    static int CastInt(Boomlagoon.JSON.JSONValue json)
    {
        Boomlagoon.JSON.JSONValue j = json;
        // For example, "unitId":"12" gives 12 through Int32.Parse, and non-numeric text throws
        // FormatException; 12.9 gives 12 because the cast truncates.
        if (j.Str != null)
        {
            return System.Int32.Parse(json.Str);
        }
        else
        {
            return (int)json.Number;
        }
    }

    static object DeserializeString(string jsonString)
    {
        // Trimming lets "  [1]" still choose array parsing. An empty or all-whitespace string
        // throws at jsonString[0].
        jsonString = jsonString.TrimStart();
        if (jsonString[0] == '[')
        {
            return Boomlagoon.JSON.JSONArray.Parse(jsonString);
        }
        else
        {
            return Boomlagoon.JSON.JSONObject.Parse(jsonString);
        }
    }

}
}
