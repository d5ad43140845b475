/*
 * Turns the server's common JSON response into typed objects and writes those objects back as
 * JSON. ParseString and ParseStringOne trim the text and choose array or object parsing by its
 * first character, then hand the result to Parse or ParseOne, which send each object through
 * JSONData.Parse. Every nested class follows one pattern. A static Parse returns null for an
 * object with no keys and otherwise creates an instance and calls Read. Read pulls each field by
 * key, mostly through the shared private helpers CastInt, CastLong and StringToDateTime, and
 * ToJSONObject writes the same keys back. A parent's Read builds its nested objects and lists by
 * calling each child type's Parse, so one call on JSONData builds the whole tree.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Dalmeria.Arrow.Utility;
using Boomlagoon.JSON;
namespace Dalmeria.Arrow.Utility.Json
{
    /// <summary>
    /// 共通レスポンス
    /// </summary>
    public class ApiArrowCommonReceive
    {
        /*****************************
           members
         *****************************/
        public List<JSONData> m_data;

        /*****************************
           accessor
         *****************************/
        /// <summary>
        /// JSONData のアクセッサ
        /// </summary>
        /// <value>The data.</value>
        public List<JSONData> Data { get { return this.m_data; } }


        /*****************************
           public methods
         *****************************/
        public void ParseString(string jsonString)
        {
            // The cast to JSONArray needs text that starts with '[' after leading whitespace. Any
            // other text is parsed as a JSONObject, and then this cast throws
            // InvalidCastException; ParseStringOne handles a single object.
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            this.Parse(json);
        }
        public void Parse(JSONArray json)
        {
            // Each call replaces m_data with a fresh list instead of appending, so Data reflects
            // only the last array parsed. Element order is kept. An element that is an empty
            // object adds a null entry, because JSONData.Parse returns null for it, so the list
            // length matches the array length.
            this.m_data = new List<JSONData>();
            foreach (JSONValue jsonData in json)
            {
                JSONData data = JSONData.Parse(jsonData.Obj);
                this.m_data.Add(data);
            }
        }
        /// <summary>
        /// Static counterpart of ParseString for a single object. Text that starts with '[' after
        /// whitespace comes back from DeserializeString as a JSONArray, and the cast to JSONObject
        /// then throws.
        /// </summary>
        public static JSONData ParseStringOne(string jsonString)
        {
            JSONObject json = (JSONObject)DeserializeString(jsonString);
            return ParseOne(json);
        }
        /// <summary>
        /// Returns null when value has no keys, so callers must check the result before using it.
        /// </summary>
        public static JSONData ParseOne(JSONObject value)
        {
            JSONData jsonData = JSONData.Parse(value);
            return jsonData;
        }
        /*****************************
           protected, private methods
         *****************************/
        /// <summary>
        /// 空（new された状態を含める）か否か
        /// </summary>
        /// <returns><c>true</c> if is empty object, otherwise <c>false</c>.</returns>
        /// <param name="value">Value.</param>
        private static bool IsEmptyObject(JSONValue value)
        {
            // An object counts as empty when enumerating it yields no first entry; Take(1) stops
            // after one entry instead of counting them all. Arrays are checked by Length. Any
            // other type is never reported empty, so the Parse methods below return null only for
            // an object with no keys.
            if (value.Type == JSONValueType.Object)
            {
                JSONObject obj = value.Obj;
                return (0 == obj.Take(1).Count());
            }
            else if (value.Type == JSONValueType.Array)
            {
                JSONArray obj = value.Array;
                return (0 == obj.Length);
            }

            return false;
        }
        /// <summary>
        /// 丸め型 int を null を避けキャストする
        /// </summary>
        /// <returns>The int.</returns>
        /// <param name="json">Json.</param>
        private static int CastInt(JSONValue json)
        {
            // Accepts a value sent either as a JSON number or as numeric text. When Str is null
            // the value is read from Number, and the cast drops any fraction toward zero, so 7.9
            // gives 7 and -7.9 gives -7. Otherwise the text goes to Int32.Parse, so "42" gives 42,
            // while "7.9" or text beyond the int range throws.
            JSONValue decimalValue = json;
            if (null == decimalValue.Str)
            {
                return (int)decimalValue.Number;
            }
            else
            {
                return Int32.Parse(json.Str);
            }
        }
        /// <summary>
        /// 丸め型 long を null を避けキャストする
        /// </summary>
        /// <returns>The long.</returns>
        /// <param name="json">Json.</param>
        private static long CastLong(JSONValue json)
        {
            // Same rule as CastInt with a 64-bit result. Numeric text goes through Int64.Parse, so
            // a value such as "5000000000", which would overflow int, is read without error.
            JSONValue decimalValue = json;
            if (null == decimalValue.Str)
            {
                return (long)decimalValue.Number;
            }
            else
            {
                return Int64.Parse(json.Str);
            }
        }
        /// <summary>
        /// 文字列を System.DateTime にキャストする
        /// </summary>
        /// <returns>The date time.</returns>
        /// <param name="json">Json.</param>
        private static System.DateTime StringToDateTime(JSONValue json)
        {
            // Despite the method's name, the value need not be text. It goes through CastLong, so
            // a number or numeric string is taken as whole seconds since the Unix epoch. For
            // example, 86400 yields midnight one day after the epoch, and the result has
            // DateTimeKind.Utc. AddSeconds throws ArgumentOutOfRangeException if the result falls
            // outside the DateTime range.
            System.DateTime time = (new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).AddSeconds(CastLong(json));
            return time;
        }
        /// <summary>
        /// 逆シリアル化 [array|object]
        /// </summary>
        /// <returns>The string.</returns>
        /// <param name="jsonString">Json string.</param>
        private static object DeserializeString(string jsonString)
        {
            // Leading whitespace is trimmed so that the first character can decide the type: '['
            // selects JSONArray.Parse and anything else selects JSONObject.Parse. A null string
            // throws at TrimStart, and an empty or all-whitespace string throws
            // IndexOutOfRangeException when indexed. Callers receive an object and must cast it to
            // the type they expect.
            jsonString = jsonString.TrimStart();
            if ('[' == jsonString[0])
            {
                JSONArray json = JSONArray.Parse(jsonString);
                return json;
            }
            else
            {
                JSONObject json = JSONObject.Parse(jsonString);
                return json;
            }
        }


        /// <summary>
        /// 共通レスポンス
        /// </summary>
        public class JSONData : ApiArrowInterface
        {
            /*****************************
               members
             *****************************/
            public JSONDataStamina stamina;
            /// <summary>
            /// Like stamina, this is null after Read when the response holds an object with no keys
            /// for this key.
            /// </summary>
            public JSONDataStaminaCave staminaCave;
            /// <summary>
            /// The integer fields from here through userExp are read through CastInt, so the server
            /// may send each one as a JSON number or as numeric text.
            /// </summary>
            public int skip;
            public int money;
            public int moneyArena;
            public int moneyGuild;
            public int moneyCrusade;
            public int moneyGroundArena;
            public int buyGem;
            public int freeGem;
            public int vipPoint;
            /// <summary>
            /// Read rebuilds this list in array order, passing each entry through CastInt. After
            /// Read the list is never null, though it may be empty.
            /// </summary>
            public List<int> tickets;
            /// <summary>
            /// specialShop, badge and menu are also left null when their object in the response has
            /// no keys, instead of holding an instance with zero values.
            /// </summary>
            public JSONDataSpecialShop specialShop;
            public int monthlySec;
            public JSONDataBadge badge;
            public JSONDataMenu menu;
            /// <summary>
            /// banners, employUnits and upEvents are new lists after every Read. An array element
            /// that is an empty object becomes a null entry, because the element type's Parse
            /// returns null for it.
            /// </summary>
            public List<JSONDataBanners> banners;
            public List<JSONDataEmployUnits> employUnits;
            public List<JSONDataUpEvents> upEvents;
            public int monthly;
            public int effectKind;
            public int userExp;

            /*****************************
               public methods
             *****************************/
            /// <summary>
            /// JSONData を構成する
            /// </summary>
            /// <param name="json">Json.</param>
            public static JSONData Parse(JSONObject json)
            {
                // A response object with no keys yields null instead of an instance, so callers
                // can tell missing data from data whose values are zero. Read runs only on a fresh
                // instance, so no field keeps a value from an earlier parse.
                if (false == IsEmptyObject(json))
                {
                    JSONData data = new JSONData();
                    data.Read(json);
                    return data;
                }
                return null;
            }
            /// <summary>
            /// 構成メソッド実体
            /// </summary>
            /// <param name="json">Json.</param>
            public void Read(JSONObject json)
            {
                // Read expects every key it reads to be present with the shape used here: objects
                // for stamina, staminaCave, specialShop, badge and menu, and arrays for tickets,
                // banners, employUnits and upEvents. Nested objects are built by their own Parse,
                // so an empty object leaves the field null.
                this.stamina = JSONDataStamina.Parse(json["stamina"].Obj);
                this.staminaCave = JSONDataStaminaCave.Parse(json["staminaCave"].Obj);
                this.skip = CastInt(json["skip"]);
                this.money = CastInt(json["money"]);
                this.moneyArena = CastInt(json["moneyArena"]);
                this.moneyGuild = CastInt(json["moneyGuild"]);
                this.moneyCrusade = CastInt(json["moneyCrusade"]);
                this.moneyGroundArena = CastInt(json["moneyGroundArena"]);
                this.buyGem = CastInt(json["buyGem"]);
                this.freeGem = CastInt(json["freeGem"]);
                this.vipPoint = CastInt(json["vipPoint"]);
                // Read assigns a new list instead of clearing the old one, so a list reference
                // taken before a second Read keeps the earlier entries.
                this.tickets = new List<int>();
                foreach (JSONValue a in json["tickets"].Array)
                {
                    this.tickets.Add(CastInt(a));
                }
                this.specialShop = JSONDataSpecialShop.Parse(json["specialShop"].Obj);
                this.monthlySec = CastInt(json["monthlySec"]);
                this.badge = JSONDataBadge.Parse(json["badge"].Obj);
                this.menu = JSONDataMenu.Parse(json["menu"].Obj);
                this.banners = new List<JSONDataBanners>();
                foreach (JSONValue a in json["banners"].Array)
                {
                    this.banners.Add(JSONDataBanners.Parse(a.Obj));
                }
                this.employUnits = new List<JSONDataEmployUnits>();
                foreach (JSONValue a in json["employUnits"].Array)
                {
                    this.employUnits.Add(JSONDataEmployUnits.Parse(a.Obj));
                }
                this.upEvents = new List<JSONDataUpEvents>();
                foreach (JSONValue a in json["upEvents"].Array)
                {
                    this.upEvents.Add(JSONDataUpEvents.Parse(a.Obj));
                }
                this.monthly = CastInt(json["monthly"]);
                this.effectKind = CastInt(json["effectKind"]);
                this.userExp = CastInt(json["userExp"]);
            }
            /// <summary>
            /// 単一オブジェクトへの JSON 変換
            /// </summary>
            /// <returns>The JSONO object.</returns>
            public JSONObject ToJSONObject()
            {
                // A null stamina, staminaCave, specialShop, badge or menu is written as an empty
                // object, the same form that Parse turns into null.
                JSONObject json = new JSONObject();
                json["stamina"] = (null == this.stamina) ? new JSONObject() : this.stamina.ToJSONObject();
                json["staminaCave"] = (null == this.staminaCave) ? new JSONObject() : this.staminaCave.ToJSONObject();
                // Integers are written as JSON numbers even when the server sent numeric text.
                // CastInt accepts both forms, so Read can still parse this output.
                json["skip"] = this.skip;
                json["money"] = this.money;
                json["moneyArena"] = this.moneyArena;
                json["moneyGuild"] = this.moneyGuild;
                json["moneyCrusade"] = this.moneyCrusade;
                json["moneyGroundArena"] = this.moneyGroundArena;
                json["buyGem"] = this.buyGem;
                json["freeGem"] = this.freeGem;
                json["vipPoint"] = this.vipPoint;
                json["tickets"] = new JSONArray();
                // tickets, banners, employUnits and upEvents are enumerated directly, so they must
                // be non-null when this runs; after Read they always are. Each list is written in
                // order, so a round trip through Read keeps element order.
                foreach (int a in this.tickets)
                {
                    json["tickets"].Array.Add(a);
                }
                json["specialShop"] = (null == this.specialShop) ? new JSONObject() : this.specialShop.ToJSONObject();
                json["monthlySec"] = this.monthlySec;
                json["badge"] = (null == this.badge) ? new JSONObject() : this.badge.ToJSONObject();
                json["menu"] = (null == this.menu) ? new JSONObject() : this.menu.ToJSONObject();
                json["banners"] = new JSONArray();
                foreach (JSONDataBanners a in this.banners)
                {
                    json["banners"].Array.Add(a.ToJSONObject());
                }
                json["employUnits"] = new JSONArray();
                foreach (JSONDataEmployUnits a in this.employUnits)
                {
                    json["employUnits"].Array.Add(a.ToJSONObject());
                }
                json["upEvents"] = new JSONArray();
                foreach (JSONDataUpEvents a in this.upEvents)
                {
                    json["upEvents"].Array.Add(a.ToJSONObject());
                }
                json["monthly"] = this.monthly;
                json["effectKind"] = this.effectKind;
                json["userExp"] = this.userExp;

                return json;
            }
        }
        /// <summary>
        /// Holds a count and the time it last changed. Read turns modifiedTime from epoch seconds
        /// into a UTC DateTime through StringToDateTime, and ToJSONObject turns it back into epoch
        /// seconds.
        /// </summary>
        public class JSONDataStamina : ApiArrowInterface
        {
            /*****************************
               members
             *****************************/
            public int num;
            /// <summary>
            /// Set this in UTC. ToJSONObject subtracts a UTC epoch, and DateTime subtraction
            /// ignores Kind, so a local time would be written shifted by the local offset.
            /// </summary>
            public System.DateTime modifiedTime;

            /*****************************
               public methods
             *****************************/
            /// <summary>
            /// JSONDataStamina を構成する
            /// </summary>
            /// <param name="json">Json.</param>
            public static JSONDataStamina Parse(JSONObject json)
            {
                if (false == IsEmptyObject(json))
                {
                    JSONDataStamina data = new JSONDataStamina();
                    data.Read(json);
                    return data;
                }
                return null;
            }
            /// <summary>
            /// 構成メソッド実体
            /// </summary>
            /// <param name="json">Json.</param>
            public void Read(JSONObject json)
            {
                // num accepts a number or numeric text, and modifiedTime accepts either form as
                // epoch seconds.
                this.num = CastInt(json["num"]);
                this.modifiedTime = StringToDateTime(json["modifiedTime"]);
            }
            /// <summary>
            /// 単一オブジェクトへの JSON 変換
            /// </summary>
            /// <returns>The JSONO object.</returns>
            public JSONObject ToJSONObject()
            {
                // The cast to long drops any fraction of a second. A time 90.7 seconds past the
                // epoch is written as 90, so after a round trip it reads back 0.7 seconds earlier.
                JSONObject json = new JSONObject();
                json["num"] = this.num;
                // The time is written as whole seconds since the Unix epoch, the form Read expects.
                json["modifiedTime"] = (long)(this.modifiedTime - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalSeconds;

                return json;
            }
        }
        /// <summary>
        /// Same fields, conversions and empty-object rule as JSONDataStamina, read from the
        /// staminaCave key of the response.
        /// </summary>
        public class JSONDataStaminaCave : ApiArrowInterface
        {
            /*****************************
               members
             *****************************/
            public int num;
            public System.DateTime modifiedTime;

            /*****************************
               public methods
             *****************************/
            /// <summary>
            /// JSONDataStaminaCave を構成する
            /// </summary>
            /// <param name="json">Json.</param>
            public static JSONDataStaminaCave Parse(JSONObject json)
            {
                if (false == IsEmptyObject(json))
                {
                    JSONDataStaminaCave data = new JSONDataStaminaCave();
                    data.Read(json);
                    return data;
                }
                return null;
            }
            /// <summary>
            /// 構成メソッド実体
            /// </summary>
            /// <param name="json">Json.</param>
            public void Read(JSONObject json)
            {
                this.num = CastInt(json["num"]);
                this.modifiedTime = StringToDateTime(json["modifiedTime"]);
            }
            /// <summary>
            /// 単一オブジェクトへの JSON 変換
            /// </summary>
            /// <returns>The JSONO object.</returns>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["num"] = this.num;
                // Written as whole epoch seconds, exactly as in JSONDataStamina, which matches
                // what Read parses through StringToDateTime.
                json["modifiedTime"] = (long)(this.modifiedTime - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalSeconds;

                return json;
            }
        }
        /// <summary>
        /// Three integers, each read through CastInt. appearTime stays a plain int and is not
        /// converted to a DateTime like the stamina times.
        /// </summary>
        public class JSONDataSpecialShop : ApiArrowInterface
        {
            /*****************************
               members
             *****************************/
            public int shopKind;
            public int appearTime;
            public int effectFlag;

            /*****************************
               public methods
             *****************************/
            /// <summary>
            /// JSONDataSpecialShop を構成する
            /// </summary>
            /// <param name="json">Json.</param>
            public static JSONDataSpecialShop Parse(JSONObject json)
            {
                if (false == IsEmptyObject(json))
                {
                    JSONDataSpecialShop data = new JSONDataSpecialShop();
                    data.Read(json);
                    return data;
                }
                return null;
            }
            /// <summary>
            /// 構成メソッド実体
            /// </summary>
            /// <param name="json">Json.</param>
            public void Read(JSONObject json)
            {
                // Each key may arrive as a number or numeric text. Text with a fraction or beyond
                // the int range makes Int32.Parse throw.
                this.shopKind = CastInt(json["shopKind"]);
                this.appearTime = CastInt(json["appearTime"]);
                this.effectFlag = CastInt(json["effectFlag"]);
            }
            /// <summary>
            /// 単一オブジェクトへの JSON 変換
            /// </summary>
            /// <returns>The JSONO object.</returns>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["shopKind"] = this.shopKind;
                json["appearTime"] = this.appearTime;
                json["effectFlag"] = this.effectFlag;

                return json;
            }
        }
        /// <summary>
        /// Ten integer counters, read through CastInt and written back under the same keys in the
        /// same order.
        /// </summary>
        public class JSONDataBadge : ApiArrowInterface
        {
            /*****************************
               members
             *****************************/
            public int signIn;
            public int sale;
            public int events;
            public int arena;
            public int chest;
            public int cave;
            public int mailbox;
            public int quest;
            public int daily;
            public int chat;

            /*****************************
               public methods
             *****************************/
            /// <summary>
            /// JSONDataBadge を構成する
            /// </summary>
            /// <param name="json">Json.</param>
            public static JSONDataBadge Parse(JSONObject json)
            {
                if (false == IsEmptyObject(json))
                {
                    JSONDataBadge data = new JSONDataBadge();
                    data.Read(json);
                    return data;
                }
                return null;
            }
            /// <summary>
            /// 構成メソッド実体
            /// </summary>
            /// <param name="json">Json.</param>
            public void Read(JSONObject json)
            {
                this.signIn = CastInt(json["signIn"]);
                this.sale = CastInt(json["sale"]);
                this.events = CastInt(json["events"]);
                this.arena = CastInt(json["arena"]);
                this.chest = CastInt(json["chest"]);
                this.cave = CastInt(json["cave"]);
                this.mailbox = CastInt(json["mailbox"]);
                this.quest = CastInt(json["quest"]);
                this.daily = CastInt(json["daily"]);
                this.chat = CastInt(json["chat"]);
            }
            /// <summary>
            /// 単一オブジェクトへの JSON 変換
            /// </summary>
            /// <returns>The JSONO object.</returns>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["signIn"] = this.signIn;
                json["sale"] = this.sale;
                json["events"] = this.events;
                json["arena"] = this.arena;
                json["chest"] = this.chest;
                json["cave"] = this.cave;
                json["mailbox"] = this.mailbox;
                json["quest"] = this.quest;
                json["daily"] = this.daily;
                json["chat"] = this.chat;

                return json;
            }
        }
        /// <summary>
        /// Holds the lists of buttons and texts. Read always builds both lists, which ToJSONObject
        /// relies on when it enumerates them.
        /// </summary>
        public class JSONDataMenu : ApiArrowInterface
        {
            /*****************************
               members
             *****************************/
            public List<JSONDataMenuButtons> buttons;
            public List<string> texts;

            /*****************************
               public methods
             *****************************/
            /// <summary>
            /// JSONDataMenu を構成する
            /// </summary>
            /// <param name="json">Json.</param>
            public static JSONDataMenu Parse(JSONObject json)
            {
                if (false == IsEmptyObject(json))
                {
                    JSONDataMenu data = new JSONDataMenu();
                    data.Read(json);
                    return data;
                }
                return null;
            }
            /// <summary>
            /// 構成メソッド実体
            /// </summary>
            /// <param name="json">Json.</param>
            public void Read(JSONObject json)
            {
                this.buttons = new List<JSONDataMenuButtons>();
                // Each button goes through JSONDataMenuButtons.Parse, so an entry that is an empty
                // object becomes null in buttons.
                foreach (JSONValue recv in json["buttons"].Array)
                {
                    this.buttons.Add(JSONDataMenuButtons.Parse(recv.Obj));
                }
                this.texts = new List<string>();
                // texts stores each entry's Str directly, with no parsing step like the CastInt
                // fields have.
                foreach (JSONValue recv in json["texts"].Array)
                {
                    this.texts.Add(recv.Str);
                }
            }
            /// <summary>
            /// 単一オブジェクトへの JSON 変換
            /// </summary>
            /// <returns>The JSONO object.</returns>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["buttons"] = new JSONArray();
                foreach (JSONDataMenuButtons a in this.buttons)
                {
                    json["buttons"].Array.Add(a.ToJSONObject());
                }
                json["texts"] = new JSONArray();
                foreach (string a in this.texts)
                {
                    json["texts"].Array.Add(a);
                }

                return json;
            }
        }
        /// <summary>
        /// Three integers read through CastInt. Its events and sale keys share names with fields of
        /// JSONDataBadge, but they are separate values held for each button.
        /// </summary>
        public class JSONDataMenuButtons : ApiArrowInterface
        {
            /*****************************
               members
             *****************************/
            public int id;
            public int events;
            public int sale;

            /*****************************
               public methods
             *****************************/
            /// <summary>
            /// JSONDataMenuButtons を構成する
            /// </summary>
            /// <param name="json">Json.</param>
            public static JSONDataMenuButtons Parse(JSONObject json)
            {
                if (false == IsEmptyObject(json))
                {
                    JSONDataMenuButtons data = new JSONDataMenuButtons();
                    data.Read(json);
                    return data;
                }
                return null;
            }
            /// <summary>
            /// 構成メソッド実体
            /// </summary>
            /// <param name="json">Json.</param>
            public void Read(JSONObject json)
            {
                this.id = CastInt(json["id"]);
                this.events = CastInt(json["events"]);
                this.sale = CastInt(json["sale"]);
            }
            /// <summary>
            /// 単一オブジェクトへの JSON 変換
            /// </summary>
            /// <returns>The JSONO object.</returns>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = this.id;
                json["events"] = this.events;
                json["sale"] = this.sale;

                return json;
            }
        }
        /// <summary>
        /// Three string fields taken from Str with no conversion, unlike the integer classes, and
        /// written back as strings under the same keys.
        /// </summary>
        public class JSONDataBanners : ApiArrowInterface
        {
            /*****************************
               members
             *****************************/
            public string url;
            public string jump;
            public string option;

            /*****************************
               public methods
             *****************************/
            /// <summary>
            /// JSONDataBanners を構成する
            /// </summary>
            /// <param name="json">Json.</param>
            public static JSONDataBanners Parse(JSONObject json)
            {
                if (false == IsEmptyObject(json))
                {
                    JSONDataBanners data = new JSONDataBanners();
                    data.Read(json);
                    return data;
                }
                return null;
            }
            /// <summary>
            /// 構成メソッド実体
            /// </summary>
            /// <param name="json">Json.</param>
            public void Read(JSONObject json)
            {
                this.url = json["url"].Str;
                this.jump = json["jump"].Str;
                this.option = json["option"].Str;
            }
            /// <summary>
            /// 単一オブジェクトへの JSON 変換
            /// </summary>
            /// <returns>The JSONO object.</returns>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["url"] = this.url;
                json["jump"] = this.jump;
                json["option"] = this.option;

                return json;
            }
        }
        /// <summary>
        /// Every field except userId and name is an int read through CastInt. userId goes through
        /// CastLong, so it may exceed the int range, for example 5000000000. name is taken from
        /// Str.
        /// </summary>
        public class JSONDataEmployUnits : ApiArrowInterface
        {
            /*****************************
               members
             *****************************/
            public int id;
            public int level;
            public int evolveLv;
            public int promoteLv;
            public int orderNo;
            public int hitPointRate;
            public int skillPoint;
            public int recoverNum;
            public long userId;
            public int world;
            public string name;
            public int price;
            public int state;
            public int battlePower;

            /*****************************
               public methods
             *****************************/
            /// <summary>
            /// JSONDataEmployUnits を構成する
            /// </summary>
            /// <param name="json">Json.</param>
            public static JSONDataEmployUnits Parse(JSONObject json)
            {
                if (false == IsEmptyObject(json))
                {
                    JSONDataEmployUnits data = new JSONDataEmployUnits();
                    data.Read(json);
                    return data;
                }
                return null;
            }
            /// <summary>
            /// 構成メソッド実体
            /// </summary>
            /// <param name="json">Json.</param>
            public void Read(JSONObject json)
            {
                this.id = CastInt(json["id"]);
                this.level = CastInt(json["level"]);
                this.evolveLv = CastInt(json["evolveLv"]);
                this.promoteLv = CastInt(json["promoteLv"]);
                this.orderNo = CastInt(json["orderNo"]);
                this.hitPointRate = CastInt(json["hitPointRate"]);
                this.skillPoint = CastInt(json["skillPoint"]);
                this.recoverNum = CastInt(json["recoverNum"]);
                // CastLong keeps values beyond the int range; CastInt would throw on such text in
                // Int32.Parse.
                this.userId = CastLong(json["userId"]);
                this.world = CastInt(json["world"]);
                this.name = json["name"].Str;
                this.price = CastInt(json["price"]);
                this.state = CastInt(json["state"]);
                this.battlePower = CastInt(json["battlePower"]);
            }
            /// <summary>
            /// 単一オブジェクトへの JSON 変換
            /// </summary>
            /// <returns>The JSONO object.</returns>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = this.id;
                json["level"] = this.level;
                json["evolveLv"] = this.evolveLv;
                json["promoteLv"] = this.promoteLv;
                json["orderNo"] = this.orderNo;
                json["hitPointRate"] = this.hitPointRate;
                json["skillPoint"] = this.skillPoint;
                json["recoverNum"] = this.recoverNum;
                json["userId"] = this.userId;
                json["world"] = this.world;
                json["name"] = this.name;
                json["price"] = this.price;
                json["state"] = this.state;
                json["battlePower"] = this.battlePower;

                return json;
            }
        }
        /// <summary>
        /// from and to are longs read through CastLong and kept as raw numbers rather than DateTime
        /// values. The other nine fields go through CastInt.
        /// </summary>
        public class JSONDataUpEvents : ApiArrowInterface
        {
            /*****************************
               members
             *****************************/
            public int kind;
            public int term;
            public long from;
            public long to;
            public int money;
            public int teamExp;
            public int exp;
            public int item;
            public int skipBonusItem;
            public int soulStone;
            public int gem;

            /*****************************
               public methods
             *****************************/
            /// <summary>
            /// JSONDataUpEvents を構成する
            /// </summary>
            /// <param name="json">Json.</param>
            public static JSONDataUpEvents Parse(JSONObject json)
            {
                if (false == IsEmptyObject(json))
                {
                    JSONDataUpEvents data = new JSONDataUpEvents();
                    data.Read(json);
                    return data;
                }
                return null;
            }
            /// <summary>
            /// 構成メソッド実体
            /// </summary>
            /// <param name="json">Json.</param>
            public void Read(JSONObject json)
            {
                this.kind = CastInt(json["kind"]);
                this.term = CastInt(json["term"]);
                this.from = CastLong(json["from"]);
                this.to = CastLong(json["to"]);
                this.money = CastInt(json["money"]);
                this.teamExp = CastInt(json["teamExp"]);
                this.exp = CastInt(json["exp"]);
                this.item = CastInt(json["item"]);
                this.skipBonusItem = CastInt(json["skipBonusItem"]);
                this.soulStone = CastInt(json["soulStone"]);
                this.gem = CastInt(json["gem"]);
            }
            /// <summary>
            /// 単一オブジェクトへの JSON 変換
            /// </summary>
            /// <returns>The JSONO object.</returns>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["kind"] = this.kind;
                json["term"] = this.term;
                // from and to are written back as the same plain numbers that Read took in.
                json["from"] = this.from;
                json["to"] = this.to;
                json["money"] = this.money;
                json["teamExp"] = this.teamExp;
                json["exp"] = this.exp;
                json["item"] = this.item;
                json["skipBonusItem"] = this.skipBonusItem;
                json["soulStone"] = this.soulStone;
                json["gem"] = this.gem;

                return json;
            }
        }
    }
}
