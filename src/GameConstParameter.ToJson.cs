/*
 * Turns the game's constant parameter tables into one Boomlagoon JSON tree. The root gets three
 * keys in order: "gameInfo" from GameInfo, "version" as an array built from VersionInfo, and
 * "parameter", an object with one entry per table. Most tables are walked as key-value pairs. Each
 * becomes a JSON object whose property names are the keys' ToString text and whose values come
 * from each element's own ToJSONObject. Every call builds new JSON objects, so no tree is shared
 * between calls.
 */
using UnityEngine;
using System;
using Boomlagoon.JSON;

using Dalmeria.Arrow.Utility.Linq.ForEach;
public partial class GameConstParameter : MonoBehaviour {
	// Convert to Json
	public JSONObject ToJSONObject()
	{
		// Root of the returned tree; "parameter" is added to it last, only after child holds every
		// table.
		JSONObject jobj = new JSONObject();

		jobj.Add("gameInfo", GameInfo.ToJSONObject());
		{
			// VersionInfo is written as an array, not an object, so its elements keep the order
			// ForEach visits them in and carry no keys.
			var temp_obj = new JSONArray();
			VersionInfo.ForEach(x => temp_obj.Add(x.ToJSONObject()));
			jobj.Add("version", temp_obj);
		}
		// Holds every table that ends up under "parameter". Each braced block below scopes its own
		// temp_obj, so the same name can be reused for each table.
		JSONObject child = new JSONObject();
		{
			var temp_obj = new JSONObject();
			// This is the pattern for every keyed table that follows. A key of 3 becomes the
			// property name "3", and the value's ToJSONObject result is its body. An empty table
			// still produces an empty object under its key, so the key is always present.
			ArenaReward.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("arenareward_data", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			ItemData.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("item_data", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			ItemEnchant.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("item_enchant", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			MailFixed.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("mail_fixed", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			MailFrom.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("mail_from", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			MoneyData.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("money_data", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			ResetData.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("reset_data", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			ShopArena.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("shop_arena", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			ShopCrusade.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("shop_crusade", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			ShopGoblin.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("shop_goblin", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			ShopGorouhou.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("shop_gorouhou", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			ShopGroundarena.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("shop_groundarena", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			ShopGuild.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("shop_guild", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			ShopNormal.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("shop_normal", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			TimeriftData.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("timerift_data", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			UnitData.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("unit_data", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			UnitEquip.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("unit_equip", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			UnitLevel.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("unit_level", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			UnitScale.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("unit_scale", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			SkillData.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("skill_data", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			SkillPrice.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("skill_price", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			SkillPoint.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("skill_point", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			UserLevel.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("user_level", temp_obj);
		}
		// UserUnlock and VipUnlock are single objects rather than keyed tables, so each one's JSON
		// is added directly with no wrapping object.
		child.Add("user_unlock", UserUnlock.ToJSONObject());
		child.Add("vip_unlock", VipUnlock.ToJSONObject());
		{
			var temp_obj = new JSONObject();
			CampaignData.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("campaign_data", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			// The quest tables drop the "Data" suffix in their keys: QuestNormalData is written as
			// "quest_normal", and the elite and raid tables follow the same pattern.
			QuestNormalData.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("quest_normal", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			QuestEliteData.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("quest_elite", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			QuestRaidData.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("quest_raid", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			// The key does not follow the field name here: QuestWeeklyData is written as
			// "weekly_data", with no "quest_" prefix, and readers of the JSON must use that key.
			QuestWeeklyData.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("weekly_data", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			EnemyData.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("enemy_data", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			SaleData.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("sale_data", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			SalePackage.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("sale_package", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			// The two experience tables are read from the fields m_arena_exp_dic and
			// m_grand_arena_exp_dic. They are written as "arena_exp" and "grandarena_exp", with no
			// underscore inside the second key.
			m_arena_exp_dic.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("arena_exp", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			m_grand_arena_exp_dic.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("grandarena_exp", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			PortalData.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("portal_data", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			// MissionData and DailyData are written under "reward_mission" and "reward_daily",
			// keys that do not match the field names.
			MissionData.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("reward_mission", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			DailyData.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("reward_daily", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			CaveData.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("cave_data", temp_obj);
		}
		{
			var temp_obj = new JSONObject();
			// CaveReward is the last table added, so it is the final entry inside "parameter".
			CaveReward.ForEach(x => temp_obj.Add(x.Key.ToString(), x.Value.ToJSONObject()));
			child.Add("cave_reward", temp_obj);
		}
		// child is attached only here, after every table has been added, so the returned tree is
		// complete when the method ends.
		jobj.Add("parameter", child);
		return jobj;
	}}
