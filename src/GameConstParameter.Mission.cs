/*
 * Defines JSON reading and writing for the mission, daily, cave and cave-reward records nested in
 * GameConstParameter. Each struct implements ISerializableJSONObject<T> with a matched pair of
 * methods. FromJSONObject copies keyed values from a JSONObject into the struct's fields and
 * returns the filled value. ToJSONObject builds a new JSONObject from those fields under the same
 * key names. Mission and daily records share one identical key set, while cave records add a
 * dictionary of nested locale entries that are serialized through their own pair of methods.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Lib.JSON;
using System.Collections.Generic;
using Boomlagoon.JSON;
using Dalmeria.Arrow.Utility.Linq.ForEach;

public partial class GameConstParameter : MonoBehaviour
{
	public partial struct MissionDataType : ISerializableJSONObject<MissionDataType>
	{
		/// <summary>
		/// Fills this struct's fields in place and returns the result; since the method runs on a
		/// struct, the returned value is a copy, so a caller can keep either the mutated variable
		/// or the return. Every field is passed as an out argument, so each call reassigns all of
		/// them whether or not its key is present; it cannot merge a partial JSON object into
		/// values already held.
		/// </summary>
		public MissionDataType FromJSONObject (JSONObject jobj) {
			jobj.TryGetString ("id", out Id);
			jobj.TryGetString ("title", out Title);
			jobj.TryGetString ("describe", out Describe);
			jobj.TryGetString ("resourceId", out ResourceId);
			jobj.TryGetString ("argument1", out Argument1);
			jobj.TryGetString ("argument2", out Argument2);
			jobj.TryGetString ("argument3", out Argument3);
			jobj.TryGetString ("argument4", out Argument4);
			jobj.TryGetString ("argument5", out Argument5);
			// Counts and levels go through TryGetInt into int fields, while id, resourceId, the
			// argument slots, transition and appearTime stay strings, so a key cannot be moved
			// between the two groups without changing its field type.
			jobj.TryGetInt ("displayLv", out DisplayLv);
			jobj.TryGetString ("transition", out Transition);
			jobj.TryGetInt ("teamExp", out TeamExp);
			jobj.TryGetInt ("stamina", out Stamina);
			jobj.TryGetInt ("moneyType", out MoneyType);
			jobj.TryGetInt ("moneyNum", out MoneyNum);
			jobj.TryGetInt ("itemId", out ItemId);
			jobj.TryGetInt ("itemNum", out ItemNum);
			jobj.TryGetInt ("conditionNo", out ConditionNo);
			jobj.TryGetString ("appearTime", out AppearTime);
			jobj.TryGetInt ("purchaseFlg", out PurchaseFlg);
			jobj.TryGetInt ("vipLv", out VipLv);
			jobj.TryGetInt ("conditionType", out ConditionType);
			jobj.TryGetInt ("conditionNum", out ConditionNum);
			jobj.TryGetInt ("area", out Area);
			jobj.TryGetInt ("stage", out Stage);
			jobj.TryGetInt ("difficulty", out Difficulty);
			return this;
		}

		/// <summary>
		/// Writes the fields under the same keys FromJSONObject reads, so a value written here and
		/// read back gives the same fields; a fresh JSONObject is built on each call.
		/// </summary>
		public JSONObject ToJSONObject () {
			JSONObject jobj = new JSONObject ();

			jobj.Add ("id", Id);
			jobj.Add ("id", Id);
			jobj.Add ("title", Title);
			jobj.Add ("describe", Describe);
			jobj.Add ("resourceId", ResourceId);
			jobj.Add ("argument1", Argument1);
			jobj.Add ("argument2", Argument2);
			jobj.Add ("argument3", Argument3);
			jobj.Add ("argument4", Argument4);
			jobj.Add ("argument5", Argument5);
			jobj.Add ("displayLv", DisplayLv);
			jobj.Add ("transition", Transition);
			jobj.Add ("teamExp", TeamExp);
			jobj.Add ("stamina", Stamina);
			jobj.Add ("moneyType", MoneyType);
			jobj.Add ("moneyNum", MoneyNum);
			jobj.Add ("itemId", ItemId);
			jobj.Add ("itemNum", ItemNum);
			jobj.Add ("conditionNo", ConditionNo);
			jobj.Add ("appearTime", AppearTime);
			jobj.Add ("purchaseFlg", PurchaseFlg);
			jobj.Add ("vipLv", VipLv);
			jobj.Add ("conditionType", ConditionType);
			jobj.Add ("conditionNum", ConditionNum);
			jobj.Add ("area", Area);
			jobj.Add ("stage", Stage);
			jobj.Add ("difficulty", Difficulty);
			return jobj;
		}
	}

	/// <summary>
	/// Holds the same fields and keys as the mission record; a key added or renamed here must
	/// change in both FromJSONObject and ToJSONObject, or reading and writing stop matching.
	/// </summary>
	public struct DailyDataType : ISerializableJSONObject<DailyDataType>
	{
		public	string Id;
		public	string Title;
		public	string Describe;
		public	string ResourceId;
		public	string Argument1;
		public	string Argument2;
		public	string Argument3;
		public	string Argument4;
		public	string Argument5;
		public	int DisplayLv;
		public	string Transition;
		public	int TeamExp;
		public	int Stamina;
		public	int MoneyType;
		public	int MoneyNum;
		public	int ItemId;
		public	int ItemNum;
		public	int ConditionNo;
		public	string AppearTime;
		public	int PurchaseFlg;
		public	int VipLv;
		public	int ConditionType;
		public	int ConditionNum;
		public int Area;
		public int Stage;
		public int Difficulty;

		/// <summary>
		/// Follows the same rules as the mission reader: each field is overwritten through its out
		/// argument, and the filled copy is returned.
		/// </summary>
		public DailyDataType FromJSONObject (JSONObject jobj) {
			jobj.TryGetString ("id", out Id);
			jobj.TryGetString ("title", out Title);
			jobj.TryGetString ("describe", out Describe);
			jobj.TryGetString ("resourceId", out ResourceId);
			jobj.TryGetString ("argument1", out Argument1);
			jobj.TryGetString ("argument2", out Argument2);
			jobj.TryGetString ("argument3", out Argument3);
			jobj.TryGetString ("argument4", out Argument4);
			jobj.TryGetString ("argument5", out Argument5);
			jobj.TryGetInt ("displayLv", out DisplayLv);
			jobj.TryGetString ("transition", out Transition);
			jobj.TryGetInt ("teamExp", out TeamExp);
			jobj.TryGetInt ("stamina", out Stamina);
			jobj.TryGetInt ("moneyType", out MoneyType);
			jobj.TryGetInt ("moneyNum", out MoneyNum);
			jobj.TryGetInt ("itemId", out ItemId);
			jobj.TryGetInt ("itemNum", out ItemNum);
			jobj.TryGetInt ("conditionNo", out ConditionNo);
			jobj.TryGetString ("appearTime", out AppearTime);
			jobj.TryGetInt ("purchaseFlg", out PurchaseFlg);
			jobj.TryGetInt ("vipLv", out VipLv);
			jobj.TryGetInt ("conditionType", out ConditionType);
			jobj.TryGetInt ("conditionNum", out ConditionNum);
			jobj.TryGetInt ("area", out Area);
			jobj.TryGetInt ("stage", out Stage);
			jobj.TryGetInt ("difficulty", out Difficulty);
			return this;
		}

		public JSONObject ToJSONObject () {
			JSONObject jobj = new JSONObject ();

			jobj.Add ("id", Id);
			jobj.Add ("id", Id);
			jobj.Add ("title", Title);
			jobj.Add ("describe", Describe);
			jobj.Add ("resourceId", ResourceId);
			jobj.Add ("argument1", Argument1);
			jobj.Add ("argument2", Argument2);
			jobj.Add ("argument3", Argument3);
			jobj.Add ("argument4", Argument4);
			jobj.Add ("argument5", Argument5);
			jobj.Add ("displayLv", DisplayLv);
			jobj.Add ("transition", Transition);
			jobj.Add ("teamExp", TeamExp);
			jobj.Add ("stamina", Stamina);
			jobj.Add ("moneyType", MoneyType);
			jobj.Add ("moneyNum", MoneyNum);
			jobj.Add ("itemId", ItemId);
			jobj.Add ("itemNum", ItemNum);
			jobj.Add ("conditionNo", ConditionNo);
			jobj.Add ("appearTime", AppearTime);
			jobj.Add ("purchaseFlg", PurchaseFlg);
			jobj.Add ("vipLv", VipLv);
			jobj.Add ("conditionType", ConditionType);
			jobj.Add ("conditionNum", ConditionNum);
			jobj.Add ("area", Area);
			jobj.Add ("stage", Stage);
			jobj.Add ("difficulty", Difficulty);
			return jobj;
		}
	}

	public struct CaveDataType : ISerializableJSONObject<CaveDataType>
	{
		public	string Id;
		public	int Kind;
		public	int Hour;
		/// <summary>
		/// Maps a locale key to its title and body text; it is replaced on every FromJSONObject
		/// call rather than merged.
		/// </summary>
		public Dictionary<string,LocaleType> Locale;

		public struct LocaleType : ISerializableJSONObject<LocaleType>
		{
			public	string Title;
			public	string Body;

			/// <summary>
			/// Reads only the two text keys and, like the outer structs, overwrites both fields and
			/// returns the filled copy.
			/// </summary>
			public LocaleType FromJSONObject (JSONObject jobj) {
				jobj.TryGetString ("title", out Title);
				jobj.TryGetString ("body", out Body);
				return this;
			}

			public JSONObject ToJSONObject () {
				JSONObject jobj = new JSONObject ();

				jobj.Add ("title", Title);
				jobj.Add ("body", Body);
				return jobj;
			}
		}

		public CaveDataType FromJSONObject (JSONObject jobj) {
			jobj.TryGetString ("id", out Id);
			jobj.TryGetInt ("kind", out Kind);
			jobj.TryGetInt ("hour", out Hour);
			// The ?? fallback turns a null result from GetStringDictionary into an empty
			// dictionary, so Locale is non-null after this call and ToJSONObject can enumerate it.
			Locale = jobj.GetStringDictionary<LocaleType> ("locale") ?? new Dictionary<string,LocaleType> ();
			return this;
		}

		public JSONObject ToJSONObject () {
			JSONObject jobj = new JSONObject ();

			jobj.Add ("id", Id);
			jobj.Add ("kind", Kind);
			jobj.Add ("hour", Hour);
			{
				// Locale entries go into a separate JSONObject nested under "locale", with each
				// value written as its own title/body object under its dictionary key. Locale must
				// be non-null here, which holds after FromJSONObject but not on a
				// default-constructed value.
				JSONObject l = new JSONObject ();
				Locale.ForEach (x => l.Add (x.Key.ToString (), x.Value.ToJSONObject ()));
				jobj.Add ("locale", l);
			}
			return jobj;
		}
	}

	public struct CaveRewardType : ISerializableJSONObject<CaveRewardType>
	{
		public	string Id;
		public	int Kind;
		/// <summary>
		/// The two battle-power bounds are read and written independently; no ordering between them
		/// is enforced in this struct.
		/// </summary>
		public	int BattlePowerFrom;
		public	int BattlePowerTo;
		public	int ItemId;
		public	int ItemNum;
		public	int MoneyRate;

		/// <summary>
		/// Reads seven keys, one per field, with the same overwrite-and-return-copy behavior as the
		/// other readers.
		/// </summary>
		public CaveRewardType FromJSONObject (JSONObject jobj) {
			jobj.TryGetString ("id", out Id);
			jobj.TryGetInt ("kind", out Kind);
			jobj.TryGetInt ("battlePowerFrom", out BattlePowerFrom);
			jobj.TryGetInt ("battlePowerTo", out BattlePowerTo);
			jobj.TryGetInt ("itemId", out ItemId);
			jobj.TryGetInt ("itemNum", out ItemNum);
			jobj.TryGetInt ("moneyRate", out MoneyRate);
			return this;
		}

		/// <summary>
		/// Mirrors FromJSONObject key for key, so reward rows round-trip through JSON unchanged.
		/// </summary>
		public JSONObject ToJSONObject () {
			JSONObject jobj = new JSONObject ();

			jobj.Add ("id", Id);
			jobj.Add ("kind", Kind);
			jobj.Add ("battlePowerFrom", BattlePowerFrom);
			jobj.Add ("battlePowerTo", BattlePowerTo);
			jobj.Add ("itemId", ItemId);
			jobj.Add ("itemNum", ItemNum);
			jobj.Add ("moneyRate", MoneyRate);
			return jobj;
		}
	}
}
