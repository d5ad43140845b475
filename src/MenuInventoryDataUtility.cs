/*
 * Answers inventory-menu questions by reading two singletons: the player's held items and units
 * from GameParameter, and the item master table from GameConstParameter. Lookups classify an item
 * by its master Type or Effect id, build localized description text, and read prices, costs and
 * levels. Most of them return a fixed fallback when a singleton, the table or the id is missing.
 * GetRecipe and EnumerateMaterial walk the same material slots, cut off by GetMaterialCount, then
 * the reel and fragment entries. IsPotentiallyContains recurses through those materials with a
 * shared tally of reserved stock to decide whether held items could produce an item.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Every member is static, so callers never need an instance of this ScriptableObject.
/// </summary>
public class MenuInventoryDataUtility : ScriptableObject {

	/// <summary>
	/// Lazily yields the ids of held items that have a positive count, a master entry and a nonzero
	/// ShowFlg. Both tables are read only when enumeration starts, and nothing is yielded if either
	/// table is null.
	/// </summary>
	public static IEnumerable<int> EnumerateStockItemIds() {
		var items = GameParameter.GetInstance().UserInfo.Items;
		if (items == null) yield break;

		var item_data = GameConstParameter.GetInstance().ItemData;
		if(item_data == null) yield break;

		foreach(var item in items) {
			if(item.Value.Num <= 0) continue;
			if (!item_data.ContainsKey(item.Key)) continue;
			if (item_data[item.Key].ShowFlg == 0) continue;
			yield return item.Key;
		}
	}

	/// <summary>
	/// Counts every entry in the held-item table, including zero-count and hidden ones, so it can
	/// be larger than the number of ids EnumerateStockItemIds yields.
	/// </summary>
	public static int GetStockItemCount() {
		var items = GameParameter.GetInstance().UserInfo.Items;
		if(items == null) return 0;
		return GameParameter.GetInstance().UserInfo.Items.Count;
	}

	/// <summary>
	/// Returns 0 when the singleton, the item table or the id is missing, so callers cannot tell a
	/// missing id from an empty stack.
	/// </summary>
	public static int GetStockCount(int id) {
		var param = GameParameter.GetInstance();
		if(param == null) return 0;
		var user_data = param.UserInfo;
		var items = user_data.Items;
		if(items == null) return 0;
		return items.ContainsKey(id) ? items[id].Num : 0;
	}

	public enum ItemType {
		Soul = 0,
		Equipment,
		Blueprint,
		Supplies,
		Fragment,
	}

	/// <summary>
	/// A missing singleton, table or id falls back to Equipment, as does any Type value outside 1
	/// to 6. This makes unknown ids look like equipment to GetStatusText.
	/// </summary>
	public static ItemType GetInventoryType(int icon_id) {
		var game_const_parameter = GameConstParameter.GetInstance();
		if (game_const_parameter == null) return ItemType.Equipment;

		var item_data = game_const_parameter.ItemData;
		if (item_data == null) return ItemType.Equipment;
			
		if (!item_data.ContainsKey(icon_id)) return ItemType.Equipment;
		switch (GameConstParameter.GetInstance().ItemData[icon_id].Type) {
		case 1:
			return ItemType.Equipment;
		case 2:
			return ItemType.Supplies;
		case 3:
			return ItemType.Soul;
		case 4:
			return ItemType.Blueprint;
		case 5:
		case 6:
			return ItemType.Fragment;
		default:
			return ItemType.Equipment;
		}
	}

	public enum FragmentType {
		Blueprint = 0,
		Equipment,
	}

	/// <summary>
	/// Only Type 5 gives Equipment, and Type 6 and every other type give Blueprint. A missing
	/// singleton, table or id gives Equipment instead, so an unknown id and a Type 6 item get
	/// different answers.
	/// </summary>
	public static FragmentType GetFragmentType(int id) {
		var game_const_parameter = GameConstParameter.GetInstance();
		if (game_const_parameter == null) return FragmentType.Equipment;

		var item_data = game_const_parameter.ItemData;
		if (item_data == null) return FragmentType.Equipment;

		if (!item_data.ContainsKey(id)) return FragmentType.Equipment;
		switch (GameConstParameter.GetInstance().ItemData[id].Type) {
		case 5:
			return FragmentType.Equipment;
		case 6:
			return FragmentType.Blueprint;
		default:
			return FragmentType.Blueprint;
		}
	}

	public enum SupplyType {
		Invalid = 0,
		GainUnitExp = 1,
		ReinforceEquipment = 2,
		GainStamina = 3,
		GainSkillPoint = 4,
		GainMoney = 5,
		SkipQuest = 6,
	}

	/// <summary>
	/// Casts the master Effect.Id straight to SupplyType, so an effect id with no named member
	/// comes back as an unnamed enum value rather than Invalid. Invalid is returned only when the
	/// table or the id is missing.
	/// </summary>
	public static SupplyType GetSupplyType(int id) {
		var game_const_parameter = GameConstParameter.GetInstance();
		if(game_const_parameter.ItemData == null) return SupplyType.Invalid;
		if(!game_const_parameter.ItemData.ContainsKey(id)) return SupplyType.Invalid;
		var data = game_const_parameter.ItemData[id];
		return (SupplyType)data.Effect.Id;
	}

	/// <summary>
	/// True only for the experience, stamina and skill-point supplies. Every other effect,
	/// including Invalid from a missing id, gives false.
	/// </summary>
	public static bool IsUseItem(int id) {
		var type = GetSupplyType(id);
		switch (type) {
		case SupplyType.GainUnitExp:
		case SupplyType.GainStamina:
		case SupplyType.GainSkillPoint:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// The localization key is the fixed prefix followed by the decimal id, e.g. id 42 gives
	/// ITEMNAME_TXT_42.
	/// </summary>
	public static string GetName(int id) {
		return Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("ITEMNAME_TXT_" + id);
	}

	/// <summary>
	/// Dispatches on GetInventoryType. An id missing from the master table is therefore treated as
	/// Equipment, and GetStatusTextEquip returns an empty string for it.
	/// </summary>
	public static string GetStatusText(int id) {
		var type = GetInventoryType(id);
		switch(type) {
		case ItemType.Soul: return GetStatusTextSoul(id);
		case ItemType.Equipment: return GetStatusTextEquip(id);
		case ItemType.Blueprint: return GetStatusTextBlueprint(id);
		case ItemType.Fragment: return GetStatusTextFragment(id);
		case ItemType.Supplies: return GetStatusTextSupplies(id);
		default: return "StatusText: " + id;
		}
	}

	/// <summary>
	/// Compares the unit's enhancement level on one equipment slot against the cap for the rank of
	/// the item in that slot. Both sides are reduced by one before the comparison, which leaves the
	/// result unchanged.
	/// </summary>
	public static bool IsEnableUpgrade(int unit_id, int equip_no) {
		var user_info = GameParameter.GetInstance().UserInfo;
		if(!user_info.Units.ContainsKey(unit_id)) return false;
		var unit = user_info.Units[unit_id];
		// The slot's item id comes from the equipment set that matches the unit's current
		// promotion level.
		var equip_id = GameParameter.GetUnitEquipID(unit_id, unit.PromoteLv);
		var item_id = GameConstParameter.GetInstance().UnitEquip[equip_id].Item[equip_no].Id;
		if(unit_id <= 0) return false;
		// The rank is the id's digits above the fifth place, taken modulo 200, e.g. item id
		// 1234567 gives 12 % 200 = 12. A rank of 0 or less means no upgrade is possible.
		var rank = (item_id/100000) % 200;
		if(rank <= 0) return false;
		var lv = GameParameter.GetInstance().UserInfo.Units[unit_id].Equip[equip_no] - 1;
		// The cap table is indexed directly by rank, so it needs an entry for every rank that can
		// occur.
		var cap = GameConstParameter.GetInstance().GameInfo.EnchantCapPerRank[rank] - 1;
		return lv < cap;
	}

	/// <summary>
	/// Builds one line per positive stat, in a fixed order: the localized label, a plus sign and
	/// the value, ended by a newline. Bases is read at indices 0 to 5 and Options at 0 to 9, so
	/// those arrays need at least that many entries. An item with no positive bonuses gives an
	/// empty string.
	/// </summary>
	public static string GetStatusTextEquip(int id) {
		if(!GameConstParameter.GetInstance().ItemData.ContainsKey(id)) return string.Empty;
		var item_data = GameConstParameter.GetInstance().ItemData[id];
		var status_text = string.Empty;
		if(0 < item_data.Power) status_text += Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("UNIT_STATE_STR") + "+" + item_data.Power + "\n";
		if(0 < item_data.Intellect) status_text += Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("UNIT_STATE_INT") + "+" + item_data.Intellect + "\n";
		if(0 < item_data.Speed) status_text += Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("UNIT_STATE_AGI") + "+" + item_data.Speed + "\n";
		if(0 < item_data.Bases[0]) status_text += Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("UNIT_STATE_MHP") + "+" + item_data.Bases[0] + "\n";
		if(0 < item_data.Bases[1]) status_text += Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("UNIT_STATE_PATK") + "+" + item_data.Bases[1] + "\n";
		if(0 < item_data.Bases[2]) status_text += Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("UNIT_STATE_MATK") + "+" + item_data.Bases[2] + "\n";
		if(0 < item_data.Bases[3]) status_text += Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("UNIT_STATE_PDEF") + "+" + item_data.Bases[3] + "\n";
		if(0 < item_data.Bases[4]) status_text += Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("UNIT_STATE_MDEF") + "+" + item_data.Bases[4] + "\n";
		if(0 < item_data.Bases[5]) status_text += Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("UNIT_STATE_PCRI") + "+" + item_data.Bases[5] + "\n";
		if(0 < item_data.Options[0]) status_text += Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("UNIT_STATE_MCRI") + "+" + item_data.Options[0] + "\n";
		if(0 < item_data.Options[1]) status_text += Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("UNIT_STATE_PTHROUGH") + "+" + item_data.Options[1] + "\n";
		if(0 < item_data.Options[2]) status_text += Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("UNIT_STATE_MTHROUGH") + "+" + item_data.Options[2] + "\n";
		if(0 < item_data.Options[3]) status_text += Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("UNIT_STATE_DRAIN") + "+" + item_data.Options[3] + "\n";
		if(0 < item_data.Options[4]) status_text += Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("UNIT_STATE_ACCURARY") + "+" + item_data.Options[4] + "\n";
		if(0 < item_data.Options[5]) status_text += Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("UNIT_STATE_EVADE") + "+" + item_data.Options[5] + "\n";
		if(0 < item_data.Options[6]) status_text += Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("UNIT_STATE_HP_RECOVERY") + "+" + item_data.Options[6] + "\n";
		if(0 < item_data.Options[7]) status_text += Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("UNIT_STATE_MP_RECOVERY") + "+" + item_data.Options[7] + "\n";
		if(0 < item_data.Options[8]) status_text += Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("UNIT_STATE_MP_SAVING") + "+" + item_data.Options[8] + "\n";
		if(0 < item_data.Options[9]) status_text += Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("UNIT_STATE_ANTISILENCE") + "+" + item_data.Options[9] + "\n";
		return status_text;
	}

	public static string GetStatusTextFragment(int id) {
		var game_const_parameter = GameConstParameter.GetInstance();
		if(game_const_parameter == null) return "StatusText: " + id;
		if(!game_const_parameter.ItemData.ContainsKey(id)) return "StatusText: " + id;
		var item_data = game_const_parameter.ItemData[id];
		// The fragment's description is formatted with the first material count of the item that
		// this fragment or reel completes. If no such item exists, the id is 0 and GetRecipe(0)
		// has no materials, so the fallback text is returned.
		var complete_id = GetCompletedId(id);
		var recipe = GetRecipe(complete_id);
		if(recipe.Count == 0) return "StatusText: " + id;
		// The localized Describe text serves as the format string, so its {0} placeholder receives
		// the first material's count.
		return string.Format(Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText(item_data.Describe), recipe[0].count);
	}


	/// <summary>
	/// Returns the localized Describe key of the master entry. A missing singleton or id gives the
	/// StatusText fallback with the id appended.
	/// </summary>
	public static string GetStatusTextSoul(int id) {
		var game_const_parameter = GameConstParameter.GetInstance();
		if(game_const_parameter == null) return "StatusText: " + id;
		if(!game_const_parameter.ItemData.ContainsKey(id)) return "StatusText: " + id;
		return  Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText(game_const_parameter.ItemData[id].Describe);
	}

	/// <summary>
	/// Behaves the same as GetStatusTextSoul and GetStatusTextSupplies.
	/// </summary>
	public static string GetStatusTextBlueprint(int id) {
		var game_const_parameter = GameConstParameter.GetInstance();
		if(game_const_parameter == null) return "StatusText: " + id;
		if(!game_const_parameter.ItemData.ContainsKey(id)) return "StatusText: " + id;
		return  Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText(game_const_parameter.ItemData[id].Describe);
	}

	public static string GetStatusTextSupplies(int id) {
		var game_const_parameter = GameConstParameter.GetInstance();
		if(game_const_parameter == null) return "StatusText: " + id;
		if(!game_const_parameter.ItemData.ContainsKey(id)) return "StatusText: " + id;
		return  Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText(game_const_parameter.ItemData[id].Describe);
	}


	/// <summary>
	/// Uses the same digits as the rank in IsEnableUpgrade but modulo 100, e.g. id 12345678 gives
	/// 123 % 100 = 23, where the rank there would be 123.
	/// </summary>
	public static int GetGrade(int id) {
		return (id / 100000) % 100;
	}

	/// <summary>
	/// Without a master entry the price is derived from the id, e.g. id 7 gives 70.
	/// </summary>
	public static int GetSellingPrice(int id) {
		var game_const_parameter = GameConstParameter.GetInstance();
		if (game_const_parameter == null) return id * 10;

		var item_data = game_const_parameter.ItemData;
		if (item_data == null) return id * 10;

		if (!item_data.ContainsKey(id)) return id * 10;

		return item_data[id].Sell; // 正式データは全てSellを参照すること。
	}

	public static string GetSellingPriceString(int id) {
		var price = GetSellingPrice(id);
		// Negative prices display as three dashes, and a price of zero displays as 0.
		return 0 <= price ? price.ToString() : "---";
	}

	/// <summary>
	/// Counts the leading material slots up to the first slot whose Num is 0 or less, so slots
	/// after a gap are ignored, e.g. counts {2, 0, 3} give 1. An empty array or a missing entry
	/// gives 0.
	/// </summary>
	public static int GetMaterialCount(int id) {
		var game_const_parameter = GameConstParameter.GetInstance();
		if(game_const_parameter == null) return 0;

		var item_data = game_const_parameter.ItemData;
		if(item_data == null) return 0;

		if(!item_data.ContainsKey(id)) return 0;

		for(int i = 0; i < item_data[id].Materials.Length; ++i) {
			if(item_data[id].Materials[i].Num <= 0) {
				return i;
			}
		}
		return item_data[id].Materials.Length;
	}

	/// <summary>
	/// Value type holding a product id, a creation cost and a lazily created material list. Copies
	/// made after the list exists share that list. The indexer needs Add to have run at least once,
	/// or it dereferences a null list.
	/// </summary>
	public struct Recipe {
		private int product;
		private int cost;
		private IList<RecipeItem> materials;

		public RecipeItem this[int i] {
			get { return materials[i]; }
			set { materials[i] = value; }
		}

		public void Add(RecipeItem item) {
			// The list is created on the first Add, so a default Recipe reports Count 0 without
			// allocating anything.
			materials = materials ?? new List<RecipeItem>();
			materials.Add(item);
		}

		public int Product {
			get { return product; }
			set { product = value; }
		}

		public int Cost {
			get { return cost; }
			set { cost = value; }
		}

		public int Count {
			get { return materials != null ? materials.Count : 0; }
		}

		public bool IsCompost {
			get { return materials != null && 0 < materials.Count; }
		}
	}

	/// <summary>
	/// Plain id and count pair tagged with the slot it came from. EnumerateMaterial never sets
	/// type, so its entries keep the default Equipment.
	/// </summary>
	public struct RecipeItem {
		public int id;
		public int count;
		public MaterialType type;
		public enum MaterialType {
			Equipment,
			Real,
			Fragment,
		}
	}

	/// <summary>
	/// Product and Cost are set before the table checks, so an unknown id still returns a recipe
	/// with its id, cost 0 and no materials. Materials are added in order: the counted material
	/// slots, then the reel, then the fragment, each only when its Num is positive.
	/// </summary>
	public static Recipe GetRecipe(int id) {
		var recipe = new Recipe();
		recipe.Product = id;
		recipe.Cost = GetCreateCost(id);

		var game_const_parameter = GameConstParameter.GetInstance();
		if (game_const_parameter == null) return recipe;

		var item_data = game_const_parameter.ItemData;
		if (item_data == null) return recipe;

		if (!item_data.ContainsKey(id)) return recipe;

		var data = item_data[id];
		//item
		for (int i = 0; i < GetMaterialCount(id); ++i) {
			var item = new RecipeItem();
			item.id = data.Materials[i].Id;
			item.count = data.Materials[i].Num;
			item.type = RecipeItem.MaterialType.Equipment;
			recipe.Add(item);
		}
		//reel
		if (0 < data.Reel.Num) {
			recipe.Add(new RecipeItem
				{id = data.Reel.Id, count = data.Reel.Num, type = RecipeItem.MaterialType.Real});
		}
		//fragment
		if (0 < data.Fragment.Num) {
			recipe.Add(new RecipeItem
				{id = data.Fragment.Id, count = data.Fragment.Num, type = RecipeItem.MaterialType.Fragment});
		}
		return recipe;
	}

	/// <summary>
	/// Returns SynthesizeCost, or 0 when the singleton, the table or the id is missing.
	/// </summary>
	public static int GetCreateCost(int id) {
		var game_const_parameter = GameConstParameter.GetInstance();
		if (game_const_parameter == null) return 0;

		var item_data = game_const_parameter.ItemData;
		if (item_data == null) return 0;

		if (!item_data.ContainsKey(id)) return 0;

		return item_data[id].SynthesizeCost;
	}

	/// <summary>
	/// Yields the same entries in the same order as GetRecipe but without building a list. Master
	/// data is read only when enumeration starts.
	/// </summary>
	public static IEnumerable<RecipeItem> EnumerateMaterial(int id) {
		var game_const_parameter = GameConstParameter.GetInstance();
		if (game_const_parameter == null) yield break;

		var item_data = game_const_parameter.ItemData;
		if (item_data == null) yield break;

		if (!item_data.ContainsKey(id)) yield break;

		var data = item_data[id];
		//item
		for (int i = 0; i < GetMaterialCount(id); ++i) {
			var item = new RecipeItem();
			item.id = data.Materials[i].Id;
			item.count = data.Materials[i].Num;
			yield return item;
		}
		//reel
		if (0 < data.Reel.Num) {
			var item = new RecipeItem();
			item.id = data.Reel.Id;
			item.count = data.Reel.Num;
			yield return item;
		}
		//fragment
		if (0 < data.Fragment.Num) {
			var item = new RecipeItem();
			item.id = data.Fragment.Id;
			item.count = data.Fragment.Num;
			yield return item;
		}
	}

	public static bool IsPotentiallyContains(int id) {
		// Held stock answers at once. Otherwise a fresh tally of reserved stock is shared across
		// the whole recursive search.
		if (0 < GetStockCount(id)) return true;
		return IsPotentiallyContains(id, new Dictionary<int, int>());
	}

	/// <summary>
	/// Takes one held copy if any remains after earlier reservations; otherwise it tries to build
	/// the item from its materials. An item with no material slots fails here even if it has a reel
	/// or fragment. Reservations made by a failing branch are not rolled back, but the failure
	/// propagates straight to the top.
	/// </summary>
	private static bool IsPotentiallyContains(int id, IDictionary<int, int> used) {
		if (0 < getRestStockCount(id, used)) {
			recordUsedMaterial(used, id, 1);
			return true;
		}
		if (GetMaterialCount(id) == 0) return false;
		foreach (var material in EnumerateMaterial(id)) {
			var require_count = material.count;
			var stock = getRestStockCount(material.id, used);
			recordUsedMaterial(used, material.id, Math.Min(stock, require_count));
			// Recurses once for every missing unit, e.g. needing 3 with 1 spare reserves 1 and
			// recurses twice, each call taking or building one more copy.
			for (int i = 0; i < require_count - stock; ++i) {
				if (!IsPotentiallyContains(material.id, used)) return false;
			}
		}
		return true;
	}

	/// <summary>
	/// A null tally or a zero count leaves the tally unchanged; otherwise count is added to the
	/// existing entry or starts a new one.
	/// </summary>
	private static void recordUsedMaterial(IDictionary<int, int> used, int id, int count) {
		if (used == null) return;
		if (count == 0) return;
		if (used.ContainsKey(id)) {
			used[id] += count;
		} else {
			used.Add(id, count);
		}
	}

	/// <summary>
	/// Returns held stock minus what is already reserved, floored at 0, e.g. 5 held with 7 reserved
	/// gives 0.
	/// </summary>
	private static int getRestStockCount(int id, IDictionary<int, int> used) {
		var stock = GetStockCount(id);
		if (used == null) return stock;
		return used.ContainsKey(id)
			? Math.Max(stock - used[id], 0)
			: stock;
	}

	/// <summary>
	/// Falls back to the id itself when the level cannot be looked up.
	/// </summary>
	public static int GetRequiredLevel(int id) {
		var g_const_parameter = GameConstParameter.GetInstance();
		if (g_const_parameter == null) return id;

		var item_data = g_const_parameter.ItemData;
		if (item_data == null) return id;

		if(!item_data.ContainsKey(id)) return id;
		return item_data[id].EquipableLv;
	}

	/// <summary>
	/// Returns the key of the first entry, in the table's enumeration order, whose reel or fragment
	/// slot has a nonzero Num and names this id. Returns 0 when there is no such entry or no table.
	/// </summary>
	public static int GetCompletedId(int id) {
		var game_const_parameter = GameConstParameter.GetInstance();
		if(game_const_parameter == null){
			return 0; 
		}

		var item_data = game_const_parameter.ItemData;
		if(item_data == null) return 0;

		foreach(var item in item_data){
			if(0 != item.Value.Reel.Num && item.Value.Reel.Id == id){
				return item.Key;
			}
			if(0 != item.Value.Fragment.Num && item.Value.Fragment.Id == id){
				return item.Key;
			}
		}
		return 0;
	}

}
