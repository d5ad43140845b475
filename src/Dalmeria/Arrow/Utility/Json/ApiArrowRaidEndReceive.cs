/*
 * Parses a response with no fields into empty JSONData records and writes each back as an empty
 * JSON object. Array text goes through ParseString and Parse into Data, while object text goes
 * through ParseStringOne. DeserializeString makes that choice from the first non-blank character.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json{
public class ApiArrowRaidEndReceive {
public List<JSONData> m_data= null;
public ApiArrowRaidEndReceive(){
}
public List<JSONData> Data{
get{
return m_data;
}
}
public void ParseString(string jsonString){
JSONArray json = (JSONArray) DeserializeString(jsonString);
Parse(json);
}
public void Parse(JSONArray json){
// Data is replaced on each call and holds one entry per element, null for every empty object.
this.m_data = new List<ApiArrowRaidEndReceive.JSONData>();
foreach(var item in json){
ApiArrowRaidEndReceive.JSONData p = ApiArrowRaidEndReceive.JSONData.Parse(item.Obj);
this.m_data.Add(p);
}
}
public static ApiArrowRaidEndReceive.JSONData ParseStringOne(string jsonString){
// Only object text fits this cast; array text produces a JSONArray and the cast throws.
JSONObject json = (JSONObject) DeserializeString(jsonString);
return ParseOne(json);
}
public static ApiArrowRaidEndReceive.JSONData ParseOne(JSONObject value){
ApiArrowRaidEndReceive.JSONData p = ApiArrowRaidEndReceive.JSONData.Parse(value);
return p;
}
private static bool IsEmptyObject(JSONValue value){
if(value.Type == JSONValueType.Object){
JSONObject jobj = value.Obj;
return (0 == jobj.Take(1).Count());
}
else if(value.Type == JSONValueType.Array){
JSONArray jarr = value.Array;
return (0 == jarr.Length);
}
return false;
}
private static int CastInt(JSONValue json){
return json.Str == null ? (int) json.Number : int.Parse(json.Str);
}
private static long CastLong(JSONValue json){
return json.Str == null ? (long) json.Number : long.Parse(json.Str);
}
private static DateTime StringToDateTime(JSONValue json){
return new DateTime(1970,1,1,0,0,0,DateTimeKind.Utc).AddSeconds(CastLong(json));
}
private static object DeserializeString(string jsonString){
jsonString = jsonString.TrimStart(null);
if(jsonString[0] == '['){
return JSONArray.Parse(jsonString);
}
return JSONObject.Parse(jsonString);
}

public class JSONData : ApiArrowInterface{
public JSONData(){
}
public static ApiArrowRaidEndReceive.JSONData Parse(JSONObject json){
// Returns null for "{}" and a new, field-less instance for any object with at least one key.
if(!IsEmptyObject(json)){
ApiArrowRaidEndReceive.JSONData obj = new ApiArrowRaidEndReceive.JSONData();
obj.Read(json);
return obj;
}
else {
return null;
}
}
/// <summary>
/// Nothing is read, so keys in the object are ignored.
/// </summary>
public void Read(JSONObject json){
}
public JSONObject ToJSONObject(){
JSONObject json = new JSONObject();
return json;
}
}

}
}
