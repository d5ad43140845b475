/*
 * Turns JSON text into records of a guild id and a unit id, and turns them back into JSON.
 * DeserializeString picks array or object parsing from the first non-blank character. ParseString
 * fills Data from an array, and ParseStringOne returns one record from an object. JSONData.Parse
 * gives null for an empty object, and ToJSONObject writes the same two keys that Read expects, so
 * its output reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json{
public class ApiArrowRaidEmployReleaseSend {
public List<JSONData> m_data= null;
public ApiArrowRaidEmployReleaseSend(){
}
public List<JSONData> Data{
get{
return m_data;
}
}
public void ParseString(string jsonString){
// Only array text fits this cast; object text produces a JSONObject and the cast throws.
JSONArray json = (JSONArray) DeserializeString(jsonString);
Parse(json);
}
public void Parse(JSONArray json){
// Each call starts a fresh list, and an empty element is stored as null, so Data has one slot per
// array element.
this.m_data = new List<ApiArrowRaidEmployReleaseSend.JSONData>();
foreach(var item in json){
ApiArrowRaidEmployReleaseSend.JSONData p = ApiArrowRaidEmployReleaseSend.JSONData.Parse(item.Obj);
this.m_data.Add(p);
}
}
public static ApiArrowRaidEmployReleaseSend.JSONData ParseStringOne(string jsonString){
JSONObject json = (JSONObject) DeserializeString(jsonString);
return ParseOne(json);
}
public static ApiArrowRaidEmployReleaseSend.JSONData ParseOne(JSONObject value){
ApiArrowRaidEmployReleaseSend.JSONData p = ApiArrowRaidEmployReleaseSend.JSONData.Parse(value);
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
// A string such as "42" goes through int.Parse; a plain number is cast, dropping any fraction.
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
public int guildId;
public int unitId;

public JSONData(){
}
public static ApiArrowRaidEmployReleaseSend.JSONData Parse(JSONObject json){
if(!IsEmptyObject(json)){
ApiArrowRaidEmployReleaseSend.JSONData obj = new ApiArrowRaidEmployReleaseSend.JSONData();
obj.Read(json);
return obj;
}
else {
return null;
}
}
public void Read(JSONObject json){
this.guildId = ApiArrowRaidEmployReleaseSend.CastInt(json["guildId"]);
this.unitId = ApiArrowRaidEmployReleaseSend.CastInt(json["unitId"]);
}
public JSONObject ToJSONObject(){
JSONObject json = new JSONObject();
json["guildId"] = guildId;
json["unitId"] = unitId;
return json;
}
}

}
}
