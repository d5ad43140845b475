/*
 * Wraps a payload that carries no fields. DeserializeString routes array text to Parse, which
 * fills Data, and object text to ParseStringOne. JSONData.Read reads nothing, and ToJSONObject
 * returns an empty object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json{
public class ApiArrowRaidEmployRentalSend {
public List<JSONData> m_data= null;
public ApiArrowRaidEmployRentalSend(){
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
// An array of N elements gives a Data list of N entries, with null wherever an element was an
// empty object.
this.m_data = new List<ApiArrowRaidEmployRentalSend.JSONData>();
foreach(var item in json){
ApiArrowRaidEmployRentalSend.JSONData p = ApiArrowRaidEmployRentalSend.JSONData.Parse(item.Obj);
this.m_data.Add(p);
}
}
public static ApiArrowRaidEmployRentalSend.JSONData ParseStringOne(string jsonString){
JSONObject json = (JSONObject) DeserializeString(jsonString);
return ParseOne(json);
}
public static ApiArrowRaidEmployRentalSend.JSONData ParseOne(JSONObject value){
ApiArrowRaidEmployRentalSend.JSONData p = ApiArrowRaidEmployRentalSend.JSONData.Parse(value);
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
// Numbers are cast and numeric strings parsed, so 7 and "7" both give 7.
return json.Str == null ? (int) json.Number : int.Parse(json.Str);
}
private static long CastLong(JSONValue json){
return json.Str == null ? (long) json.Number : long.Parse(json.Str);
}
private static DateTime StringToDateTime(JSONValue json){
// The value counts whole seconds after the Unix epoch in UTC; 3600 gives one hour past it.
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
public static ApiArrowRaidEmployRentalSend.JSONData Parse(JSONObject json){
// Any non-empty object yields a fresh instance with no data, and an empty object yields null, so
// "{}" parses to null, not to an instance.
if(!IsEmptyObject(json)){
ApiArrowRaidEmployRentalSend.JSONData obj = new ApiArrowRaidEmployRentalSend.JSONData();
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
JSONObject json = new JSONObject();
return json;
}
}

}
}
