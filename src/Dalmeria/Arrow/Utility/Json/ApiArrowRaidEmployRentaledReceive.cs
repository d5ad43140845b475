/*
 * Reads a payload holding a rentalMax count and a "units" array, and writes it back in the same
 * shape; each unit has an id, levels and a progressTime. DeserializeString chooses array or object
 * parsing by the first non-blank character. Array text fills Data through Parse, and object text
 * gives one record through ParseStringOne. JSONData.Read fills rentalMax first and then one
 * JSONDataUnits per element via that class's Parse. ToJSONObject emits both keys, so its output
 * reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json{
public class ApiArrowRaidEmployRentaledReceive {
public List<JSONData> m_data= null;
public ApiArrowRaidEmployRentaledReceive(){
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
// Each call replaces Data, keeping one slot per element, with null for an empty object.
this.m_data = new List<ApiArrowRaidEmployRentaledReceive.JSONData>();
foreach(var item in json){
ApiArrowRaidEmployRentaledReceive.JSONData p = ApiArrowRaidEmployRentaledReceive.JSONData.Parse(item.Obj);
this.m_data.Add(p);
}
}
public static ApiArrowRaidEmployRentaledReceive.JSONData ParseStringOne(string jsonString){
JSONObject json = (JSONObject) DeserializeString(jsonString);
return ParseOne(json);
}
public static ApiArrowRaidEmployRentaledReceive.JSONData ParseOne(JSONObject value){
ApiArrowRaidEmployRentaledReceive.JSONData p = ApiArrowRaidEmployRentaledReceive.JSONData.Parse(value);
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
// Accepts a number or a numeric string: 5 is cast, "5" goes through int.Parse; a fraction such as
// 5.9 is cut to 5.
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
public int rentalMax;
public List<JSONDataUnits> units;

public JSONData(){
}
public static ApiArrowRaidEmployRentaledReceive.JSONData Parse(JSONObject json){
if(!IsEmptyObject(json)){
ApiArrowRaidEmployRentaledReceive.JSONData obj = new ApiArrowRaidEmployRentaledReceive.JSONData();
obj.Read(json);
return obj;
}
else {
return null;
}
}
public void Read(JSONObject json){
this.rentalMax = ApiArrowRaidEmployRentaledReceive.CastInt(json["rentalMax"]);
// A fresh list is made on each Read; units appear in array order, and an empty element is kept as
// null.
this.units = new List<JSONDataUnits>();
foreach (JSONValue jsonV in json["units"].Array){
units.Add(JSONDataUnits.Parse(jsonV.Obj));
}
}
public JSONObject ToJSONObject(){
JSONObject json = new JSONObject();
json["rentalMax"] = rentalMax;
// The empty array is stored under "units" first and then filled, so the output keeps the list
// order.
json["units"] = new JSONArray();
foreach (ApiArrowRaidEmployRentaledReceive.JSONDataUnits value in units){
json["units"].Array.Add(value.ToJSONObject());
}
return json;
}
}

public class JSONDataUnits : ApiArrowInterface{
public int id;
public int level;
public int evolveLv;
public int promoteLv;
public int progressTime;

public JSONDataUnits(){
}
public static ApiArrowRaidEmployRentaledReceive.JSONDataUnits Parse(JSONObject json){
if(!IsEmptyObject(json)){
ApiArrowRaidEmployRentaledReceive.JSONDataUnits obj = new ApiArrowRaidEmployRentaledReceive.JSONDataUnits();
obj.Read(json);
return obj;
}
else {
return null;
}
}
public void Read(JSONObject json){
this.id = ApiArrowRaidEmployRentaledReceive.CastInt(json["id"]);
this.level = ApiArrowRaidEmployRentaledReceive.CastInt(json["level"]);
this.evolveLv = ApiArrowRaidEmployRentaledReceive.CastInt(json["evolveLv"]);
this.promoteLv = ApiArrowRaidEmployRentaledReceive.CastInt(json["promoteLv"]);
// progressTime is read with CastInt like the other fields, so it is held as an int; a numeric
// string outside the int range makes int.Parse throw.
this.progressTime = ApiArrowRaidEmployRentaledReceive.CastInt(json["progressTime"]);
}
public JSONObject ToJSONObject(){
JSONObject json = new JSONObject();
json["id"] = id;
json["level"] = level;
json["evolveLv"] = evolveLv;
json["promoteLv"] = promoteLv;
json["progressTime"] = progressTime;
return json;
}
}

}
}
