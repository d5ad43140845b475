/*
 * Turns JSON text or an already parsed Boomlagoon array into a tree of plain objects with public
 * fields, and turns those objects back into JSONObject trees. Text enters through ParseString or
 * ParseStringOne, which trim leading whitespace, choose array or object parsing from the first
 * character, and hand each top-level object to JSONData.Parse. Every nested class follows the same
 * pattern: a static Parse that yields null for an object with no keys and otherwise calls Read, a
 * Read that fills fields from fixed keys, and a ToJSONObject that writes the same keys back. Every
 * integer field is read through CastInt, so both JSON numbers and numeric strings are accepted.
 * The only instance state is the fields themselves, and each Parse or Read call rebuilds them.
 */
namespace Dalmeria.Arrow.Utility.Json
{
	using System.Linq;
	using System.Collections.Generic;
	using Boomlagoon.JSON;

	/// <summary>
	/// Holds the list built by Parse plus the static helpers that all nested classes call; apart
	/// from m_data an instance carries nothing, so the static ParseStringOne and ParseOne path
	/// needs no instance at all.
	/// </summary>
	public class ApiArrowRaidStartReceive
	{
		/// <summary>
		/// Stays null until Parse or ParseString runs. Entries can be null, one for each empty
		/// object {} in the input array, so the list length always equals the array length.
		/// </summary>
		public System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONData> m_data;

		public ApiArrowRaidStartReceive() {}
		/// <summary>
		/// Hands out the m_data reference itself, so adding to or removing from the returned list
		/// changes this instance's data directly.
		/// </summary>
		public List<ApiArrowRaidStartReceive.JSONData> Data { get
		{
			return m_data;
		} }
		/// <summary>
		/// The text must start with '[' once leading whitespace is removed; object text reaches the
		/// JSONArray cast as a JSONObject and the cast throws InvalidCastException. Example: "
		/// [{...},{}]" yields two entries, the second of them null.
		/// </summary>
		public void ParseString( string jsonString )
		{
			JSONArray json = (JSONArray)DeserializeString( jsonString );
			Parse( json );
		}
		/// <summary>
		/// Replaces m_data with a fresh list on every call, so a second call discards the first
		/// result instead of appending. Input order is kept, and each element is read through its
		/// Obj view before JSONData.Parse sees it.
		/// </summary>
		public void Parse( JSONArray json )
		{
			m_data = new List<ApiArrowRaidStartReceive.JSONData>();
			foreach( JSONValue val in json )
			{
				// Parse returns null for {}, and that null is added as is, which keeps positions
				// aligned with the source array.
				JSONData tmpJSONData = JSONData.Parse( val.Obj );
				m_data.Add( tmpJSONData );
			}
		}
		/// <summary>
		/// Counterpart of ParseString for a single top-level object; array text fails the
		/// JSONObject cast. Input "{}" returns null rather than an instance with empty lists.
		/// </summary>
		public static ApiArrowRaidStartReceive.JSONData ParseStringOne( string jsonString )
		{
			JSONObject json = (JSONObject)DeserializeString( jsonString );
			return ParseOne( json );
		}
		/// <summary>
		/// Goes straight to JSONData.Parse, so the same rule holds: a keyless object gives null,
		/// and any other object must carry every key JSONData.Read looks up.
		/// </summary>
		public static ApiArrowRaidStartReceive.JSONData ParseOne( JSONObject value )
		{
			JSONData tmpData = JSONData.Parse( value );
			return tmpData;
		}
		/// <summary>
		/// Decides whether Parse skips Read and returns null. An object counts as empty when it has
		/// no keys, and an array when its length is zero; every other value type counts as not
		/// empty.
		/// </summary>
		static bool IsEmptyObject( JSONValue value )
		{
			if ( value.Type == JSONValueType.Object ){
				var obj = value.Obj;
				// Take(1) stops enumerating after the first key, so the check costs the same for
				// an object with one key or with hundreds.
				return 0 == obj.Take(1).Count(); 
			}else if ( value.Type == JSONValueType.Array ){
				var arr = value.Array;
				return 0 == arr.Length; 
			}else{
				return false;
			}
		}
		/// <summary>
		/// When Str is null the value is taken as a number and the explicit cast truncates toward
		/// zero, so 7.9 gives 7 and -7.9 gives -7. A string goes to int.Parse: "12" and " 12 " give
		/// 12, "12.0" throws FormatException, and "3000000000" throws OverflowException.
		/// </summary>
		static int CastInt( JSONValue json ) { return json.Str == null ? (int)json.Number: int.Parse( json.Str ); }
		static long CastLong( JSONValue json ) { return json.Str == null ? (long)json.Number: long.Parse( json.Str ); }
		static System.DateTime StringToDateTime( JSONValue json ) { return new System.DateTime( 1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc ).AddSeconds( CastLong( json ) ); }
		/// <summary>
		/// Returns object so each caller can cast to the shape it expects. TrimStart is needed so a
		/// leading space or newline does not hide the '['. A null string throws at TrimStart, an
		/// empty or all-whitespace string throws IndexOutOfRangeException at index 0, and any first
		/// character other than '[' is handed to the object parser.
		/// </summary>
		static object DeserializeString( string jsonString )
		{
			jsonString = jsonString.TrimStart();
			if ( jsonString[ 0 ] == '[' ){
				JSONArray jobj = JSONArray.Parse( jsonString );
				return jobj;
			}else{
				JSONObject jobj = JSONObject.Parse( jsonString );
				return jobj;
			}
		}


		/// <summary>
		/// One top-level record: six lists of nested records plus transactionId. The lists are null
		/// until Read runs, and ToJSONObject enumerates all six, so each of them must be non-null
		/// before serializing a hand-built instance.
		/// </summary>
		public class JSONData : ApiArrowInterface
		{
			public System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONDataBattleUnits> battleUnits;
			public System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONDataWaves> waves;
			public System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONDataWavesPvp> wavesPvp;
			public System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONDataGrandArenaBattleUnits> grandArenaBattleUnits;
			public System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONDataGrandArenaWavesPvp> grandArenaWavesPvp;
			public System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONDataBonusItems> bonusItems;
			public string transactionId;

			public JSONData() {}
			/// <summary>
			/// Callers must handle the null returned for {}; in that case Read is never called and
			/// no instance is created.
			/// </summary>
			public static ApiArrowRaidStartReceive.JSONData Parse( JSONObject json )
			{
				if ( false == IsEmptyObject( json ) ){
					JSONData data = new JSONData();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			/// <summary>
			/// Expects all seven keys to be present, with an array value for each list key; no
			/// default is substituted when one is missing. Each list is rebuilt from scratch, so
			/// reading into an existing instance replaces its lists instead of merging into them.
			/// </summary>
			public void Read( JSONObject json )
			{
				battleUnits = new System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONDataBattleUnits>();
				// Empty objects inside these arrays become null elements, as with m_data, so code
				// walking battleUnits or any sibling list has to allow for nulls.
				foreach( JSONValue val in json[ "battleUnits" ].Array )
				{
					battleUnits.Add( ApiArrowRaidStartReceive.JSONDataBattleUnits.Parse( val.Obj ) );
				}
				waves = new System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONDataWaves>();
				foreach( JSONValue val in json[ "waves" ].Array )
				{
					waves.Add( ApiArrowRaidStartReceive.JSONDataWaves.Parse( val.Obj ) );
				}
				wavesPvp = new System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONDataWavesPvp>();
				foreach( JSONValue val in json[ "wavesPvp" ].Array )
				{
					wavesPvp.Add( ApiArrowRaidStartReceive.JSONDataWavesPvp.Parse( val.Obj ) );
				}
				grandArenaBattleUnits = new System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONDataGrandArenaBattleUnits>();
				foreach( JSONValue val in json[ "grandArenaBattleUnits" ].Array )
				{
					grandArenaBattleUnits.Add( ApiArrowRaidStartReceive.JSONDataGrandArenaBattleUnits.Parse( val.Obj ) );
				}
				grandArenaWavesPvp = new System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONDataGrandArenaWavesPvp>();
				foreach( JSONValue val in json[ "grandArenaWavesPvp" ].Array )
				{
					grandArenaWavesPvp.Add( ApiArrowRaidStartReceive.JSONDataGrandArenaWavesPvp.Parse( val.Obj ) );
				}
				bonusItems = new System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONDataBonusItems>();
				foreach( JSONValue val in json[ "bonusItems" ].Array )
				{
					bonusItems.Add( ApiArrowRaidStartReceive.JSONDataBonusItems.Parse( val.Obj ) );
				}
				// Kept as the raw string value, unlike the numeric fields, which all pass through
				// CastInt.
				transactionId = json[ "transactionId" ].Str;
			}
			/// <summary>
			/// Mirrors Read with the same key names and the same list order. A null element is
			/// written as {}, which Parse turns back into null, so null positions survive a round
			/// trip through ToJSONObject and Parse.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json[ "battleUnits" ] = new JSONArray();
				foreach( var val in battleUnits )
				{
					json[ "battleUnits" ].Array.Add( val != null ? val.ToJSONObject() : new JSONObject() );
				}
				json[ "waves" ] = new JSONArray();
				foreach( var val in waves )
				{
					json[ "waves" ].Array.Add( val != null ? val.ToJSONObject() : new JSONObject() );
				}
				json[ "wavesPvp" ] = new JSONArray();
				foreach( var val in wavesPvp )
				{
					json[ "wavesPvp" ].Array.Add( val != null ? val.ToJSONObject() : new JSONObject() );
				}
				json[ "grandArenaBattleUnits" ] = new JSONArray();
				foreach( var val in grandArenaBattleUnits )
				{
					json[ "grandArenaBattleUnits" ].Array.Add( val != null ? val.ToJSONObject() : new JSONObject() );
				}
				json[ "grandArenaWavesPvp" ] = new JSONArray();
				foreach( var val in grandArenaWavesPvp )
				{
					json[ "grandArenaWavesPvp" ].Array.Add( val != null ? val.ToJSONObject() : new JSONObject() );
				}
				json[ "bonusItems" ] = new JSONArray();
				foreach( var val in bonusItems )
				{
					json[ "bonusItems" ].Array.Add( val != null ? val.ToJSONObject() : new JSONObject() );
				}
				json[ "transactionId" ] = transactionId;
				return json;
			}
		}

		/// <summary>
		/// One battle unit: eight integer fields, the grownParams integer list and one nested
		/// skill-parameter record.
		/// </summary>
		public class JSONDataBattleUnits : ApiArrowInterface
		{
			public int id;
			public int level;
			public int evolveLv;
			public int promoteLv;
			public int orderNo;
			public int hitPointRate;
			public int skillPoint;
			public int recoverNum;
			public System.Collections.Generic.List<int> grownParams;
			public ApiArrowRaidStartReceive.JSONDataBattleUnitsSkillParams skillParams;

			public JSONDataBattleUnits() {}
			/// <summary>
			/// A {} unit becomes null in JSONData.battleUnits instead of an instance with zero
			/// fields.
			/// </summary>
			public static ApiArrowRaidStartReceive.JSONDataBattleUnits Parse( JSONObject json )
			{
				if ( false == IsEmptyObject( json ) ){
					JSONDataBattleUnits data = new JSONDataBattleUnits();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			/// <summary>
			/// Fields are found by key, so the order of keys in the JSON does not matter. Each
			/// scalar passes through CastInt, so "level":"5" and "level":5 both give 5.
			/// </summary>
			public void Read( JSONObject json )
			{
				id = CastInt( json[ "id" ] );
				level = CastInt( json[ "level" ] );
				evolveLv = CastInt( json[ "evolveLv" ] );
				promoteLv = CastInt( json[ "promoteLv" ] );
				orderNo = CastInt( json[ "orderNo" ] );
				hitPointRate = CastInt( json[ "hitPointRate" ] );
				skillPoint = CastInt( json[ "skillPoint" ] );
				recoverNum = CastInt( json[ "recoverNum" ] );
				grownParams = new System.Collections.Generic.List<int>();
				// Every element goes through CastInt, so a mixed array such as [1,"2",3] reads as
				// 1, 2, 3 in that order.
				foreach( JSONValue val in json[ "grownParams" ].Array )
				{
					grownParams.Add( CastInt( val ) );
				}
				// An empty skillParams object makes this field null.
				skillParams = ApiArrowRaidStartReceive.JSONDataBattleUnitsSkillParams.Parse( json[ "skillParams" ].Obj );
			}
			/// <summary>
			/// Integers are written back as JSON numbers, so input that carried "5" as a string
			/// comes out as the number 5; the values match but the text form can differ from the
			/// input.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json[ "id" ] = id;
				json[ "level" ] = level;
				json[ "evolveLv" ] = evolveLv;
				json[ "promoteLv" ] = promoteLv;
				json[ "orderNo" ] = orderNo;
				json[ "hitPointRate" ] = hitPointRate;
				json[ "skillPoint" ] = skillPoint;
				json[ "recoverNum" ] = recoverNum;
				json[ "grownParams" ] = new JSONArray();
				foreach( var val in grownParams )
				{
					json[ "grownParams" ].Array.Add( val );
				}
				// A null skillParams is written as {}, and Parse reads that back as null, so the
				// round trip keeps the field null.
				json[ "skillParams" ] = skillParams != null ? skillParams.ToJSONObject() : new JSONObject();
				return json;
			}
		}

		/// <summary>
		/// Five integer lists for a battle unit's skills. Parse turns {} into null, but an object
		/// whose five keys hold empty arrays becomes an instance with five empty lists; the two
		/// cases read differently.
		/// </summary>
		public class JSONDataBattleUnitsSkillParams : ApiArrowInterface
		{
			public System.Collections.Generic.List<int> attack;
			public System.Collections.Generic.List<int> active;
			public System.Collections.Generic.List<int> passive0001;
			public System.Collections.Generic.List<int> passive0002;
			public System.Collections.Generic.List<int> passive0003;

			public JSONDataBattleUnitsSkillParams() {}
			public static ApiArrowRaidStartReceive.JSONDataBattleUnitsSkillParams Parse( JSONObject json )
			{
				if ( false == IsEmptyObject( json ) ){
					JSONDataBattleUnitsSkillParams data = new JSONDataBattleUnitsSkillParams();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			/// <summary>
			/// A non-empty object must hold all five keys with array values, because Read has no
			/// fallback once Parse has decided to call it.
			/// </summary>
			public void Read( JSONObject json )
			{
				attack = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "attack" ].Array )
				{
					attack.Add( CastInt( val ) );
				}
				active = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "active" ].Array )
				{
					active.Add( CastInt( val ) );
				}
				passive0001 = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "passive0001" ].Array )
				{
					passive0001.Add( CastInt( val ) );
				}
				passive0002 = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "passive0002" ].Array )
				{
					passive0002.Add( CastInt( val ) );
				}
				passive0003 = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "passive0003" ].Array )
				{
					passive0003.Add( CastInt( val ) );
				}
			}
			/// <summary>
			/// All five keys are written even when a list is empty, so the output is never {};
			/// parsed again, it gives an instance, not null. Each list must be non-null here
			/// because each one is enumerated.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json[ "attack" ] = new JSONArray();
				foreach( var val in attack )
				{
					json[ "attack" ].Array.Add( val );
				}
				json[ "active" ] = new JSONArray();
				foreach( var val in active )
				{
					json[ "active" ].Array.Add( val );
				}
				json[ "passive0001" ] = new JSONArray();
				foreach( var val in passive0001 )
				{
					json[ "passive0001" ].Array.Add( val );
				}
				json[ "passive0002" ] = new JSONArray();
				foreach( var val in passive0002 )
				{
					json[ "passive0002" ].Array.Add( val );
				}
				json[ "passive0003" ] = new JSONArray();
				foreach( var val in passive0003 )
				{
					json[ "passive0003" ].Array.Add( val );
				}
				return json;
			}
		}

		/// <summary>
		/// One wave: its enemy list and an integer boss value.
		/// </summary>
		public class JSONDataWaves : ApiArrowInterface
		{
			public System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONDataWavesEnemies> enemies;
			public int boss;

			public JSONDataWaves() {}
			public static ApiArrowRaidStartReceive.JSONDataWaves Parse( JSONObject json )
			{
				if ( false == IsEmptyObject( json ) ){
					JSONDataWaves data = new JSONDataWaves();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			/// <summary>
			/// Enemy entries that are {} become null, so the enemies list can hold nulls at those
			/// positions.
			/// </summary>
			public void Read( JSONObject json )
			{
				enemies = new System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONDataWavesEnemies>();
				foreach( JSONValue val in json[ "enemies" ].Array )
				{
					enemies.Add( ApiArrowRaidStartReceive.JSONDataWavesEnemies.Parse( val.Obj ) );
				}
				// Read through CastInt like every other integer, so a string-form value is
				// accepted.
				boss = CastInt( json[ "boss" ] );
			}
			/// <summary>
			/// Null enemies are written as {} so that Parse maps them back to null, keeping each
			/// enemy at the same index.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json[ "enemies" ] = new JSONArray();
				foreach( var val in enemies )
				{
					json[ "enemies" ].Array.Add( val != null ? val.ToJSONObject() : new JSONObject() );
				}
				json[ "boss" ] = boss;
				return json;
			}
		}

		/// <summary>
		/// One enemy in a wave: the same scalar fields as a battle unit plus specialEffect,
		/// attackType, addKill, addAttack and raidHitPoint, and a list of item records.
		/// </summary>
		public class JSONDataWavesEnemies : ApiArrowInterface
		{
			public int id;
			public int level;
			public int evolveLv;
			public int promoteLv;
			public int orderNo;
			public int hitPointRate;
			public int skillPoint;
			public int recoverNum;
			public int specialEffect;
			public System.Collections.Generic.List<int> grownParams;
			public ApiArrowRaidStartReceive.JSONDataWavesEnemiesSkillParams skillParams;
			public System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONDataWavesEnemiesItems> items;
			public int attackType;
			public int addKill;
			public int addAttack;
			public int raidHitPoint;

			public JSONDataWavesEnemies() {}
			/// <summary>
			/// Returns null for {}, so a wave's enemies list can contain nulls.
			/// </summary>
			public static ApiArrowRaidStartReceive.JSONDataWavesEnemies Parse( JSONObject json )
			{
				if ( false == IsEmptyObject( json ) ){
					JSONDataWavesEnemies data = new JSONDataWavesEnemies();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			/// <summary>
			/// Every key listed here must be present; the two lists and skillParams are read in
			/// between the scalars, but since lookup is by key the JSON itself can list keys in any
			/// order.
			/// </summary>
			public void Read( JSONObject json )
			{
				id = CastInt( json[ "id" ] );
				level = CastInt( json[ "level" ] );
				evolveLv = CastInt( json[ "evolveLv" ] );
				promoteLv = CastInt( json[ "promoteLv" ] );
				orderNo = CastInt( json[ "orderNo" ] );
				hitPointRate = CastInt( json[ "hitPointRate" ] );
				skillPoint = CastInt( json[ "skillPoint" ] );
				recoverNum = CastInt( json[ "recoverNum" ] );
				specialEffect = CastInt( json[ "specialEffect" ] );
				grownParams = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "grownParams" ].Array )
				{
					grownParams.Add( CastInt( val ) );
				}
				// Goes through the enemy-specific skill-parameter type, so {} becomes null here
				// just as it does for battle units.
				skillParams = ApiArrowRaidStartReceive.JSONDataWavesEnemiesSkillParams.Parse( json[ "skillParams" ].Obj );
				items = new System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONDataWavesEnemiesItems>();
				// Each {} item becomes a null entry, which ToJSONObject later writes back as {}.
				foreach( JSONValue val in json[ "items" ].Array )
				{
					items.Add( ApiArrowRaidStartReceive.JSONDataWavesEnemiesItems.Parse( val.Obj ) );
				}
				attackType = CastInt( json[ "attackType" ] );
				addKill = CastInt( json[ "addKill" ] );
				addAttack = CastInt( json[ "addAttack" ] );
				raidHitPoint = CastInt( json[ "raidHitPoint" ] );
			}
			/// <summary>
			/// Writes every key Read consumes, so output from this method can be fed back to Parse
			/// with the same result.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json[ "id" ] = id;
				json[ "level" ] = level;
				json[ "evolveLv" ] = evolveLv;
				json[ "promoteLv" ] = promoteLv;
				json[ "orderNo" ] = orderNo;
				json[ "hitPointRate" ] = hitPointRate;
				json[ "skillPoint" ] = skillPoint;
				json[ "recoverNum" ] = recoverNum;
				json[ "specialEffect" ] = specialEffect;
				json[ "grownParams" ] = new JSONArray();
				foreach( var val in grownParams )
				{
					json[ "grownParams" ].Array.Add( val );
				}
				// A null skillParams goes out as {}, which Parse reads back as null.
				json[ "skillParams" ] = skillParams != null ? skillParams.ToJSONObject() : new JSONObject();
				json[ "items" ] = new JSONArray();
				foreach( var val in items )
				{
					json[ "items" ].Array.Add( val != null ? val.ToJSONObject() : new JSONObject() );
				}
				json[ "attackType" ] = attackType;
				json[ "addKill" ] = addKill;
				json[ "addAttack" ] = addAttack;
				json[ "raidHitPoint" ] = raidHitPoint;
				return json;
			}
		}

		/// <summary>
		/// Same five-list shape as the battle-unit skill parameters but a separate type; a change
		/// to the key set has to be made in every such class for both Read and ToJSONObject.
		/// </summary>
		public class JSONDataWavesEnemiesSkillParams : ApiArrowInterface
		{
			public System.Collections.Generic.List<int> attack;
			public System.Collections.Generic.List<int> active;
			public System.Collections.Generic.List<int> passive0001;
			public System.Collections.Generic.List<int> passive0002;
			public System.Collections.Generic.List<int> passive0003;

			public JSONDataWavesEnemiesSkillParams() {}
			public static ApiArrowRaidStartReceive.JSONDataWavesEnemiesSkillParams Parse( JSONObject json )
			{
				if ( false == IsEmptyObject( json ) ){
					JSONDataWavesEnemiesSkillParams data = new JSONDataWavesEnemiesSkillParams();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			/// <summary>
			/// Each of the five lists is rebuilt on every call, so Read replaces any earlier
			/// contents.
			/// </summary>
			public void Read( JSONObject json )
			{
				attack = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "attack" ].Array )
				{
					attack.Add( CastInt( val ) );
				}
				active = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "active" ].Array )
				{
					active.Add( CastInt( val ) );
				}
				passive0001 = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "passive0001" ].Array )
				{
					passive0001.Add( CastInt( val ) );
				}
				passive0002 = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "passive0002" ].Array )
				{
					passive0002.Add( CastInt( val ) );
				}
				passive0003 = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "passive0003" ].Array )
				{
					passive0003.Add( CastInt( val ) );
				}
			}
			/// <summary>
			/// Writes all five arrays unconditionally, so an instance with empty lists serializes
			/// to a non-empty object.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json[ "attack" ] = new JSONArray();
				foreach( var val in attack )
				{
					json[ "attack" ].Array.Add( val );
				}
				json[ "active" ] = new JSONArray();
				foreach( var val in active )
				{
					json[ "active" ].Array.Add( val );
				}
				json[ "passive0001" ] = new JSONArray();
				foreach( var val in passive0001 )
				{
					json[ "passive0001" ].Array.Add( val );
				}
				json[ "passive0002" ] = new JSONArray();
				foreach( var val in passive0002 )
				{
					json[ "passive0002" ].Array.Add( val );
				}
				json[ "passive0003" ] = new JSONArray();
				foreach( var val in passive0003 )
				{
					json[ "passive0003" ].Array.Add( val );
				}
				return json;
			}
		}

		/// <summary>
		/// An item dropped by an enemy, held as an id and a count.
		/// </summary>
		public class JSONDataWavesEnemiesItems : ApiArrowInterface
		{
			public int id;
			public int num;

			public JSONDataWavesEnemiesItems() {}
			public static ApiArrowRaidStartReceive.JSONDataWavesEnemiesItems Parse( JSONObject json )
			{
				if ( false == IsEmptyObject( json ) ){
					JSONDataWavesEnemiesItems data = new JSONDataWavesEnemiesItems();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			/// <summary>
			/// Both go through CastInt: {"id":"10","num":"3"} gives id 10 and num 3.
			/// </summary>
			public void Read( JSONObject json )
			{
				id = CastInt( json[ "id" ] );
				num = CastInt( json[ "num" ] );
			}
			/// <summary>
			/// The output always has both keys as numbers, even when the input used strings.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json[ "id" ] = id;
				json[ "num" ] = num;
				return json;
			}
		}

		/// <summary>
		/// One entry of the wavesPvp list, with the same fields and handling as a battle unit.
		/// </summary>
		public class JSONDataWavesPvp : ApiArrowInterface
		{
			public int id;
			public int level;
			public int evolveLv;
			public int promoteLv;
			public int orderNo;
			public int hitPointRate;
			public int skillPoint;
			public int recoverNum;
			public System.Collections.Generic.List<int> grownParams;
			public ApiArrowRaidStartReceive.JSONDataWavesPvpSkillParams skillParams;

			public JSONDataWavesPvp() {}
			public static ApiArrowRaidStartReceive.JSONDataWavesPvp Parse( JSONObject json )
			{
				if ( false == IsEmptyObject( json ) ){
					JSONDataWavesPvp data = new JSONDataWavesPvp();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			/// <summary>
			/// Key order in the JSON does not matter; each key must be present, and the integer
			/// fields accept numbers or numeric strings.
			/// </summary>
			public void Read( JSONObject json )
			{
				id = CastInt( json[ "id" ] );
				level = CastInt( json[ "level" ] );
				evolveLv = CastInt( json[ "evolveLv" ] );
				promoteLv = CastInt( json[ "promoteLv" ] );
				orderNo = CastInt( json[ "orderNo" ] );
				hitPointRate = CastInt( json[ "hitPointRate" ] );
				skillPoint = CastInt( json[ "skillPoint" ] );
				recoverNum = CastInt( json[ "recoverNum" ] );
				grownParams = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "grownParams" ].Array )
				{
					grownParams.Add( CastInt( val ) );
				}
				// {} becomes null, as for every other skillParams field.
				skillParams = ApiArrowRaidStartReceive.JSONDataWavesPvpSkillParams.Parse( json[ "skillParams" ].Obj );
			}
			/// <summary>
			/// Null skillParams is written as {}, and integers come out as numbers.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json[ "id" ] = id;
				json[ "level" ] = level;
				json[ "evolveLv" ] = evolveLv;
				json[ "promoteLv" ] = promoteLv;
				json[ "orderNo" ] = orderNo;
				json[ "hitPointRate" ] = hitPointRate;
				json[ "skillPoint" ] = skillPoint;
				json[ "recoverNum" ] = recoverNum;
				json[ "grownParams" ] = new JSONArray();
				foreach( var val in grownParams )
				{
					json[ "grownParams" ].Array.Add( val );
				}
				json[ "skillParams" ] = skillParams != null ? skillParams.ToJSONObject() : new JSONObject();
				return json;
			}
		}

		/// <summary>
		/// Skill lists for a wavesPvp entry; {} gives null, and an object with keys must hold all
		/// five arrays.
		/// </summary>
		public class JSONDataWavesPvpSkillParams : ApiArrowInterface
		{
			public System.Collections.Generic.List<int> attack;
			public System.Collections.Generic.List<int> active;
			public System.Collections.Generic.List<int> passive0001;
			public System.Collections.Generic.List<int> passive0002;
			public System.Collections.Generic.List<int> passive0003;

			public JSONDataWavesPvpSkillParams() {}
			public static ApiArrowRaidStartReceive.JSONDataWavesPvpSkillParams Parse( JSONObject json )
			{
				if ( false == IsEmptyObject( json ) ){
					JSONDataWavesPvpSkillParams data = new JSONDataWavesPvpSkillParams();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			/// <summary>
			/// Rebuilds all five lists, keeping element order and passing each element through
			/// CastInt.
			/// </summary>
			public void Read( JSONObject json )
			{
				attack = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "attack" ].Array )
				{
					attack.Add( CastInt( val ) );
				}
				active = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "active" ].Array )
				{
					active.Add( CastInt( val ) );
				}
				passive0001 = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "passive0001" ].Array )
				{
					passive0001.Add( CastInt( val ) );
				}
				passive0002 = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "passive0002" ].Array )
				{
					passive0002.Add( CastInt( val ) );
				}
				passive0003 = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "passive0003" ].Array )
				{
					passive0003.Add( CastInt( val ) );
				}
			}
			/// <summary>
			/// Writes all five arrays even when empty, so the result never parses back to null.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json[ "attack" ] = new JSONArray();
				foreach( var val in attack )
				{
					json[ "attack" ].Array.Add( val );
				}
				json[ "active" ] = new JSONArray();
				foreach( var val in active )
				{
					json[ "active" ].Array.Add( val );
				}
				json[ "passive0001" ] = new JSONArray();
				foreach( var val in passive0001 )
				{
					json[ "passive0001" ].Array.Add( val );
				}
				json[ "passive0002" ] = new JSONArray();
				foreach( var val in passive0002 )
				{
					json[ "passive0002" ].Array.Add( val );
				}
				json[ "passive0003" ] = new JSONArray();
				foreach( var val in passive0003 )
				{
					json[ "passive0003" ].Array.Add( val );
				}
				return json;
			}
		}

		/// <summary>
		/// Adds one nesting level over battleUnits: a record holds teams, and each team holds
		/// units.
		/// </summary>
		public class JSONDataGrandArenaBattleUnits : ApiArrowInterface
		{
			public System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONDataGrandArenaBattleUnitsTeams> teams;

			public JSONDataGrandArenaBattleUnits() {}
			public static ApiArrowRaidStartReceive.JSONDataGrandArenaBattleUnits Parse( JSONObject json )
			{
				if ( false == IsEmptyObject( json ) ){
					JSONDataGrandArenaBattleUnits data = new JSONDataGrandArenaBattleUnits();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			/// <summary>
			/// Each {} team becomes a null entry in teams.
			/// </summary>
			public void Read( JSONObject json )
			{
				teams = new System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONDataGrandArenaBattleUnitsTeams>();
				foreach( JSONValue val in json[ "teams" ].Array )
				{
					teams.Add( ApiArrowRaidStartReceive.JSONDataGrandArenaBattleUnitsTeams.Parse( val.Obj ) );
				}
			}
			/// <summary>
			/// Null teams are written as {}, so they parse back to null at the same index.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json[ "teams" ] = new JSONArray();
				foreach( var val in teams )
				{
					json[ "teams" ].Array.Add( val != null ? val.ToJSONObject() : new JSONObject() );
				}
				return json;
			}
		}

		/// <summary>
		/// One team, holding its list of unit records.
		/// </summary>
		public class JSONDataGrandArenaBattleUnitsTeams : ApiArrowInterface
		{
			public System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONDataGrandArenaBattleUnitsTeamsUnits> units;

			public JSONDataGrandArenaBattleUnitsTeams() {}
			public static ApiArrowRaidStartReceive.JSONDataGrandArenaBattleUnitsTeams Parse( JSONObject json )
			{
				if ( false == IsEmptyObject( json ) ){
					JSONDataGrandArenaBattleUnitsTeams data = new JSONDataGrandArenaBattleUnitsTeams();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			/// <summary>
			/// A {} unit gives null, so units can contain null entries.
			/// </summary>
			public void Read( JSONObject json )
			{
				units = new System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONDataGrandArenaBattleUnitsTeamsUnits>();
				foreach( JSONValue val in json[ "units" ].Array )
				{
					units.Add( ApiArrowRaidStartReceive.JSONDataGrandArenaBattleUnitsTeamsUnits.Parse( val.Obj ) );
				}
			}
			/// <summary>
			/// Null units are written as {}, so an index-based round trip keeps them in place.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json[ "units" ] = new JSONArray();
				foreach( var val in units )
				{
					json[ "units" ].Array.Add( val != null ? val.ToJSONObject() : new JSONObject() );
				}
				return json;
			}
		}

		/// <summary>
		/// A team member: the battle-unit fields plus battlePower.
		/// </summary>
		public class JSONDataGrandArenaBattleUnitsTeamsUnits : ApiArrowInterface
		{
			public int id;
			public int level;
			public int evolveLv;
			public int promoteLv;
			public int orderNo;
			public int hitPointRate;
			public int skillPoint;
			public int recoverNum;
			public System.Collections.Generic.List<int> grownParams;
			public ApiArrowRaidStartReceive.JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams skillParams;
			public int battlePower;

			public JSONDataGrandArenaBattleUnitsTeamsUnits() {}
			public static ApiArrowRaidStartReceive.JSONDataGrandArenaBattleUnitsTeamsUnits Parse( JSONObject json )
			{
				if ( false == IsEmptyObject( json ) ){
					JSONDataGrandArenaBattleUnitsTeamsUnits data = new JSONDataGrandArenaBattleUnitsTeamsUnits();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			/// <summary>
			/// All keys are required; the integer fields, battlePower included, pass through
			/// CastInt.
			/// </summary>
			public void Read( JSONObject json )
			{
				id = CastInt( json[ "id" ] );
				level = CastInt( json[ "level" ] );
				evolveLv = CastInt( json[ "evolveLv" ] );
				promoteLv = CastInt( json[ "promoteLv" ] );
				orderNo = CastInt( json[ "orderNo" ] );
				hitPointRate = CastInt( json[ "hitPointRate" ] );
				skillPoint = CastInt( json[ "skillPoint" ] );
				recoverNum = CastInt( json[ "recoverNum" ] );
				grownParams = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "grownParams" ].Array )
				{
					grownParams.Add( CastInt( val ) );
				}
				// {} becomes null here, and ToJSONObject writes it back as {}.
				skillParams = ApiArrowRaidStartReceive.JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams.Parse( json[ "skillParams" ].Obj );
				battlePower = CastInt( json[ "battlePower" ] );
			}
			/// <summary>
			/// Emits the same keys Read consumes, with every integer written as a JSON number.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json[ "id" ] = id;
				json[ "level" ] = level;
				json[ "evolveLv" ] = evolveLv;
				json[ "promoteLv" ] = promoteLv;
				json[ "orderNo" ] = orderNo;
				json[ "hitPointRate" ] = hitPointRate;
				json[ "skillPoint" ] = skillPoint;
				json[ "recoverNum" ] = recoverNum;
				json[ "grownParams" ] = new JSONArray();
				foreach( var val in grownParams )
				{
					json[ "grownParams" ].Array.Add( val );
				}
				json[ "skillParams" ] = skillParams != null ? skillParams.ToJSONObject() : new JSONObject();
				json[ "battlePower" ] = battlePower;
				return json;
			}
		}

		/// <summary>
		/// Skill lists for a team unit; {} gives null, and a non-empty object must carry all five
		/// keys.
		/// </summary>
		public class JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams : ApiArrowInterface
		{
			public System.Collections.Generic.List<int> attack;
			public System.Collections.Generic.List<int> active;
			public System.Collections.Generic.List<int> passive0001;
			public System.Collections.Generic.List<int> passive0002;
			public System.Collections.Generic.List<int> passive0003;

			public JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams() {}
			public static ApiArrowRaidStartReceive.JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams Parse( JSONObject json )
			{
				if ( false == IsEmptyObject( json ) ){
					JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams data = new JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			/// <summary>
			/// Every list is rebuilt, and the elements accept numbers or numeric strings.
			/// </summary>
			public void Read( JSONObject json )
			{
				attack = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "attack" ].Array )
				{
					attack.Add( CastInt( val ) );
				}
				active = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "active" ].Array )
				{
					active.Add( CastInt( val ) );
				}
				passive0001 = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "passive0001" ].Array )
				{
					passive0001.Add( CastInt( val ) );
				}
				passive0002 = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "passive0002" ].Array )
				{
					passive0002.Add( CastInt( val ) );
				}
				passive0003 = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "passive0003" ].Array )
				{
					passive0003.Add( CastInt( val ) );
				}
			}
			/// <summary>
			/// Always writes the five arrays, so an instance never serializes to {}.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json[ "attack" ] = new JSONArray();
				foreach( var val in attack )
				{
					json[ "attack" ].Array.Add( val );
				}
				json[ "active" ] = new JSONArray();
				foreach( var val in active )
				{
					json[ "active" ].Array.Add( val );
				}
				json[ "passive0001" ] = new JSONArray();
				foreach( var val in passive0001 )
				{
					json[ "passive0001" ].Array.Add( val );
				}
				json[ "passive0002" ] = new JSONArray();
				foreach( var val in passive0002 )
				{
					json[ "passive0002" ].Array.Add( val );
				}
				json[ "passive0003" ] = new JSONArray();
				foreach( var val in passive0003 )
				{
					json[ "passive0003" ].Array.Add( val );
				}
				return json;
			}
		}

		/// <summary>
		/// Same teams-then-units nesting as the battle-unit side, but built from separate types, so
		/// edits to one side are not reflected in the other.
		/// </summary>
		public class JSONDataGrandArenaWavesPvp : ApiArrowInterface
		{
			public System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONDataGrandArenaWavesPvpTeams> teams;

			public JSONDataGrandArenaWavesPvp() {}
			public static ApiArrowRaidStartReceive.JSONDataGrandArenaWavesPvp Parse( JSONObject json )
			{
				if ( false == IsEmptyObject( json ) ){
					JSONDataGrandArenaWavesPvp data = new JSONDataGrandArenaWavesPvp();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			/// <summary>
			/// A {} team becomes null in teams.
			/// </summary>
			public void Read( JSONObject json )
			{
				teams = new System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONDataGrandArenaWavesPvpTeams>();
				foreach( JSONValue val in json[ "teams" ].Array )
				{
					teams.Add( ApiArrowRaidStartReceive.JSONDataGrandArenaWavesPvpTeams.Parse( val.Obj ) );
				}
			}
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json[ "teams" ] = new JSONArray();
				foreach( var val in teams )
				{
					json[ "teams" ].Array.Add( val != null ? val.ToJSONObject() : new JSONObject() );
				}
				return json;
			}
		}

		/// <summary>
		/// One team, with its list of unit records.
		/// </summary>
		public class JSONDataGrandArenaWavesPvpTeams : ApiArrowInterface
		{
			public System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONDataGrandArenaWavesPvpTeamsUnits> units;

			public JSONDataGrandArenaWavesPvpTeams() {}
			public static ApiArrowRaidStartReceive.JSONDataGrandArenaWavesPvpTeams Parse( JSONObject json )
			{
				if ( false == IsEmptyObject( json ) ){
					JSONDataGrandArenaWavesPvpTeams data = new JSONDataGrandArenaWavesPvpTeams();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			/// <summary>
			/// {} units become null entries.
			/// </summary>
			public void Read( JSONObject json )
			{
				units = new System.Collections.Generic.List<ApiArrowRaidStartReceive.JSONDataGrandArenaWavesPvpTeamsUnits>();
				foreach( JSONValue val in json[ "units" ].Array )
				{
					units.Add( ApiArrowRaidStartReceive.JSONDataGrandArenaWavesPvpTeamsUnits.Parse( val.Obj ) );
				}
			}
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json[ "units" ] = new JSONArray();
				foreach( var val in units )
				{
					json[ "units" ].Array.Add( val != null ? val.ToJSONObject() : new JSONObject() );
				}
				return json;
			}
		}

		/// <summary>
		/// Same field set as a battle-side team unit, battlePower included, in a separate type.
		/// </summary>
		public class JSONDataGrandArenaWavesPvpTeamsUnits : ApiArrowInterface
		{
			public int id;
			public int level;
			public int evolveLv;
			public int promoteLv;
			public int orderNo;
			public int hitPointRate;
			public int skillPoint;
			public int recoverNum;
			public System.Collections.Generic.List<int> grownParams;
			public ApiArrowRaidStartReceive.JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams skillParams;
			public int battlePower;

			public JSONDataGrandArenaWavesPvpTeamsUnits() {}
			public static ApiArrowRaidStartReceive.JSONDataGrandArenaWavesPvpTeamsUnits Parse( JSONObject json )
			{
				if ( false == IsEmptyObject( json ) ){
					JSONDataGrandArenaWavesPvpTeamsUnits data = new JSONDataGrandArenaWavesPvpTeamsUnits();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			/// <summary>
			/// Requires every key to be present; integers accept numbers or numeric strings.
			/// </summary>
			public void Read( JSONObject json )
			{
				id = CastInt( json[ "id" ] );
				level = CastInt( json[ "level" ] );
				evolveLv = CastInt( json[ "evolveLv" ] );
				promoteLv = CastInt( json[ "promoteLv" ] );
				orderNo = CastInt( json[ "orderNo" ] );
				hitPointRate = CastInt( json[ "hitPointRate" ] );
				skillPoint = CastInt( json[ "skillPoint" ] );
				recoverNum = CastInt( json[ "recoverNum" ] );
				grownParams = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "grownParams" ].Array )
				{
					grownParams.Add( CastInt( val ) );
				}
				// {} becomes null, and ToJSONObject writes it back as {}.
				skillParams = ApiArrowRaidStartReceive.JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams.Parse( json[ "skillParams" ].Obj );
				battlePower = CastInt( json[ "battlePower" ] );
			}
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json[ "id" ] = id;
				json[ "level" ] = level;
				json[ "evolveLv" ] = evolveLv;
				json[ "promoteLv" ] = promoteLv;
				json[ "orderNo" ] = orderNo;
				json[ "hitPointRate" ] = hitPointRate;
				json[ "skillPoint" ] = skillPoint;
				json[ "recoverNum" ] = recoverNum;
				json[ "grownParams" ] = new JSONArray();
				foreach( var val in grownParams )
				{
					json[ "grownParams" ].Array.Add( val );
				}
				json[ "skillParams" ] = skillParams != null ? skillParams.ToJSONObject() : new JSONObject();
				json[ "battlePower" ] = battlePower;
				return json;
			}
		}

		/// <summary>
		/// Skill lists for this unit type; an empty object gives null, and a non-empty one needs
		/// all five arrays.
		/// </summary>
		public class JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams : ApiArrowInterface
		{
			public System.Collections.Generic.List<int> attack;
			public System.Collections.Generic.List<int> active;
			public System.Collections.Generic.List<int> passive0001;
			public System.Collections.Generic.List<int> passive0002;
			public System.Collections.Generic.List<int> passive0003;

			public JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams() {}
			public static ApiArrowRaidStartReceive.JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams Parse( JSONObject json )
			{
				if ( false == IsEmptyObject( json ) ){
					JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams data = new JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			public void Read( JSONObject json )
			{
				attack = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "attack" ].Array )
				{
					attack.Add( CastInt( val ) );
				}
				active = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "active" ].Array )
				{
					active.Add( CastInt( val ) );
				}
				passive0001 = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "passive0001" ].Array )
				{
					passive0001.Add( CastInt( val ) );
				}
				passive0002 = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "passive0002" ].Array )
				{
					passive0002.Add( CastInt( val ) );
				}
				passive0003 = new System.Collections.Generic.List<int>();
				foreach( JSONValue val in json[ "passive0003" ].Array )
				{
					passive0003.Add( CastInt( val ) );
				}
			}
			/// <summary>
			/// Writes the five arrays unconditionally, so the output parses back to an instance
			/// with the same list contents.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json[ "attack" ] = new JSONArray();
				foreach( var val in attack )
				{
					json[ "attack" ].Array.Add( val );
				}
				json[ "active" ] = new JSONArray();
				foreach( var val in active )
				{
					json[ "active" ].Array.Add( val );
				}
				json[ "passive0001" ] = new JSONArray();
				foreach( var val in passive0001 )
				{
					json[ "passive0001" ].Array.Add( val );
				}
				json[ "passive0002" ] = new JSONArray();
				foreach( var val in passive0002 )
				{
					json[ "passive0002" ].Array.Add( val );
				}
				json[ "passive0003" ] = new JSONArray();
				foreach( var val in passive0003 )
				{
					json[ "passive0003" ].Array.Add( val );
				}
				return json;
			}
		}

		/// <summary>
		/// A bonus item, held as an id and a count, with the same shape as the enemy item record
		/// but a separate type.
		/// </summary>
		public class JSONDataBonusItems : ApiArrowInterface
		{
			public int id;
			public int num;

			public JSONDataBonusItems() {}
			public static ApiArrowRaidStartReceive.JSONDataBonusItems Parse( JSONObject json )
			{
				if ( false == IsEmptyObject( json ) ){
					JSONDataBonusItems data = new JSONDataBonusItems();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			/// <summary>
			/// Both fields go through CastInt, so {"id":7,"num":"2"} reads as id 7 and num 2.
			/// </summary>
			public void Read( JSONObject json )
			{
				id = CastInt( json[ "id" ] );
				num = CastInt( json[ "num" ] );
			}
			/// <summary>
			/// Always writes both keys as numbers, so a {} input that Parse mapped to null reaches
			/// here only as a null in bonusItems, which JSONData writes back as {}.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json[ "id" ] = id;
				json[ "num" ] = num;
				return json;
			}
		}
	}
}
