/*
 * Reads a JSON payload that holds a "units" array and writes it back in the same shape; each unit
 * carries an id, level, evolve and promote levels and a rental status. DeserializeString routes
 * array text to Parse, which fills Data, and object text to ParseStringOne. JSONData.Read builds
 * one JSONDataUnits per array element through that class's own Parse. ToJSONObject rebuilds the
 * array from the units list in order. An empty object at either level parses to null rather than
 * to a record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json{
public class ApiArrowRaidEmployRentalReceive {
public List<JSONData> m_data= null;
public ApiArrowRaidEmployRentalReceive(){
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
this.m_data = new List<ApiArrowRaidEmployRentalReceive.JSONData>();
foreach(var item in json){
ApiArrowRaidEmployRentalReceive.JSONData p = ApiArrowRaidEmployRentalReceive.JSONData.Parse(item.Obj);
this.m_data.Add(p);
}
}
public static ApiArrowRaidEmployRentalReceive.JSONData ParseStringOne(string jsonString){
JSONObject json = (JSONObject) DeserializeString(jsonString);
return ParseOne(json);
}
public static ApiArrowRaidEmployRentalReceive.JSONData ParseOne(JSONObject value){
ApiArrowRaidEmployRentalReceive.JSONData p = ApiArrowRaidEmployRentalReceive.JSONData.Parse(value);
return p;
}
private static bool IsEmptyObject(JSONValue value){
if(value.Type == JSONValueType.Object){
JSONObject jobj = value.Obj;
// Take(1) stops after the first key, so emptiness is found without walking the whole object;
// values that are neither object nor array never count as empty.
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
// Leading whitespace is trimmed before the first character is checked, so padded array text still
// goes to JSONArray.Parse; an empty or blank string throws at the index.
jsonString = jsonString.TrimStart(null);
if(jsonString[0] == '['){
return JSONArray.Parse(jsonString);
}
return JSONObject.Parse(jsonString);
}

public class JSONData : ApiArrowInterface{
public List<JSONDataUnits> units;

public JSONData(){
}
public static ApiArrowRaidEmployRentalReceive.JSONData Parse(JSONObject json){
if(!IsEmptyObject(json)){
ApiArrowRaidEmployRentalReceive.JSONData obj = new ApiArrowRaidEmployRentalReceive.JSONData();
obj.Read(json);
return obj;
}
else {
return null;
}
}
public void Read(JSONObject json){

// The list is rebuilt on every Read; an empty element in "units" becomes a null entry.
this.units = new List<JSONDataUnits>();
foreach (JSONValue jsonV in json["units"].Array){
units.Add(JSONDataUnits.Parse(jsonV.Obj));
}
}
public JSONObject ToJSONObject(){
JSONObject json = new JSONObject();

// The array is stored under "units" before it is filled, and elements are appended in list order.
json["units"] = new JSONArray();
foreach (ApiArrowRaidEmployRentalReceive.JSONDataUnits value in units){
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
public int rentalStatus;

public JSONDataUnits(){
}
public static ApiArrowRaidEmployRentalReceive.JSONDataUnits Parse(JSONObject json){
if(!IsEmptyObject(json)){
ApiArrowRaidEmployRentalReceive.JSONDataUnits obj = new ApiArrowRaidEmployRentalReceive.JSONDataUnits();
obj.Read(json);
return obj;
}
else {
return null;
}
}
public void Read(JSONObject json){
this.id = ApiArrowRaidEmployRentalReceive.CastInt(json["id"]);
this.level = ApiArrowRaidEmployRentalReceive.CastInt(json["level"]);
this.evolveLv = ApiArrowRaidEmployRentalReceive.CastInt(json["evolveLv"]);
this.promoteLv = ApiArrowRaidEmployRentalReceive.CastInt(json["promoteLv"]);
this.rentalStatus = ApiArrowRaidEmployRentalReceive.CastInt(json["rentalStatus"]);
}
public JSONObject ToJSONObject(){
JSONObject json = new JSONObject();
json["id"] = id;
json["level"] = level;
json["evolveLv"] = evolveLv;
json["promoteLv"] = promoteLv;
json["rentalStatus"] = rentalStatus;
return json;
}
}

}
}
