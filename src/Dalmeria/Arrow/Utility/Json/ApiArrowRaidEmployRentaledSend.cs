/*
 * Carries an empty payload: JSONData has no fields, Read takes nothing from its object, and
 * ToJSONObject returns an empty JSONObject. Parse fills Data from array text and ParseStringOne
 * returns one record from object text, both after DeserializeString picks the parser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json{
public class ApiArrowRaidEmployRentaledSend {
public List<JSONData> m_data= null;
public ApiArrowRaidEmployRentaledSend(){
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
this.m_data = new List<ApiArrowRaidEmployRentaledSend.JSONData>();
foreach(var item in json){
ApiArrowRaidEmployRentaledSend.JSONData p = ApiArrowRaidEmployRentaledSend.JSONData.Parse(item.Obj);
this.m_data.Add(p);
}
}
public static ApiArrowRaidEmployRentaledSend.JSONData ParseStringOne(string jsonString){
JSONObject json = (JSONObject) DeserializeString(jsonString);
return ParseOne(json);
}
public static ApiArrowRaidEmployRentaledSend.JSONData ParseOne(JSONObject value){
ApiArrowRaidEmployRentaledSend.JSONData p = ApiArrowRaidEmployRentaledSend.JSONData.Parse(value);
return p;
}
private static bool IsEmptyObject(JSONValue value){
if(value.Type == JSONValueType.Object){
JSONObject jobj = value.Obj;
// An object is empty when Take(1) finds no key, and an array is empty at length zero; every other
// type counts as non-empty.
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
// Whitespace is trimmed first so the '[' check sees the real first character; blank input throws
// at the index.
jsonString = jsonString.TrimStart(null);
if(jsonString[0] == '['){
return JSONArray.Parse(jsonString);
}
return JSONObject.Parse(jsonString);
}

public class JSONData : ApiArrowInterface{
public JSONData(){
}
public static ApiArrowRaidEmployRentaledSend.JSONData Parse(JSONObject json){
// A non-empty object gives an instance holding nothing, and "{}" gives null.
if(!IsEmptyObject(json)){
ApiArrowRaidEmployRentaledSend.JSONData obj = new ApiArrowRaidEmployRentaledSend.JSONData();
obj.Read(json);
return obj;
}
else {
return null;
}
}
public void Read(JSONObject json){
}
public JSONObject ToJSONObject(){
// The object is returned with no keys, matching Read, which takes none.
JSONObject json = new JSONObject();
return json;
}
}

}
}
