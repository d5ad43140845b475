/*
 * Converts game constant records between Boomlagoon JSON objects and structs nested in
 * GameConstParameter: game-wide settings, version entries, arena rewards, item data, item enchant
 * data, fixed mails, mail senders and money limits. Reading goes through FromJSONObject, or
 * through a JSONObject constructor for the smaller nested types, which pull each field by key with
 * TryGet calls and turn JSON arrays into C# arrays with LINQ Select. Writing goes through
 * ToJSONObject, which rebuilds an object under the keys the read side uses. Nested structs
 * serialize themselves, and the parent embeds their result as a sub-object or array entry. The
 * types share no state, and no call order is needed between them.
 */
using UnityEngine;
using System;
using System.Linq;
using Dalmeria.Arrow.Utility.Lib.JSON;
using Dalmeria.Arrow.Utility.Linq.ForEach;

public partial class GameConstParameter : MonoBehaviour
{
	// ゲーム全体の設定値
	public partial struct GameInfoType {
		/// <summary>
		/// Builds the game-wide settings object. Scalar settings go in through the initializer,
		/// then each array field is copied element by element into a JSONArray under its own key,
		/// with more scalars added between and after the arrays. The output's key order is the
		/// order of the entries and Add calls here.
		/// </summary>
		public Boomlagoon.JSON.JSONObject ToJSONObject() {
			var obj = new Boomlagoon.JSON.JSONObject() {
				{ "staminaRecoverySecond",        new Boomlagoon.JSON.JSONValue(StaminaRecoverySecond) },
				{ "monthlyCardRepurchaseCount",   new Boomlagoon.JSON.JSONValue(MonthlyCardRepurchaseCount) },
				{ "cheerFreePay",                 new Boomlagoon.JSON.JSONValue(CheerFreePay) },
				{ "cheerFreeRecover",             new Boomlagoon.JSON.JSONValue(CheerFreeRecover) },
				{ "cheerTollPay",                 new Boomlagoon.JSON.JSONValue(CheerTollPay) },
				{ "cheerTollRecover",             new Boomlagoon.JSON.JSONValue(CheerTollRecover) },
				{ "cheerGemPay",                  new Boomlagoon.JSON.JSONValue(CheerGemPay) },
				{ "cheerGemRecover",              new Boomlagoon.JSON.JSONValue(CheerGemRecover) },
				{ "cheerGemLevel",                new Boomlagoon.JSON.JSONValue(CheerGemLevel) },
				{ "mercenaryRecallSec",           new Boomlagoon.JSON.JSONValue(MercenaryRecallSec) },
				{ "buyStaminaRecover",            new Boomlagoon.JSON.JSONValue(BuyStaminaRecover) }
			};
			{
				// Each price is wrapped in its own JSONValue. An empty BuyStaminaPrices still adds
				// the key, with an empty JSON array as its value.
				var price_list = new Boomlagoon.JSON.JSONArray();
				BuyStaminaPrices.ForEach(( x ) => {
					price_list.Add(new Boomlagoon.JSON.JSONValue(x));
				});
				obj.Add("buyStaminaPrices", price_list);
			}
			obj.Add("changeNamePrice", new Boomlagoon.JSON.JSONValue(ChangeNamePrice));
			{
				// The four enchant arrays are written as separate lists, and nothing here ties
				// their lengths together. Each list is exactly as long as its own field, so a coin
				// list of 5 and a gem list of 4 are written as 5 and 4 entries.
				var enchant_cost_coin = new Boomlagoon.JSON.JSONArray();
				EnchantCostCoin.ForEach(( x ) => {
					enchant_cost_coin.Add(new Boomlagoon.JSON.JSONValue(x));
				});
				obj.Add("enchantCostCoin", enchant_cost_coin);
			}
			{
				var enchant_cost_gem = new Boomlagoon.JSON.JSONArray();
				EnchantCostGem.ForEach(( x ) => {
					enchant_cost_gem.Add(new Boomlagoon.JSON.JSONValue(x));
				});
				obj.Add("enchantCostGem", enchant_cost_gem);
			}
			{
				var enchant_cap_per_rank = new Boomlagoon.JSON.JSONArray();
				EnchantCapPerRank.ForEach(( x ) => {
					enchant_cap_per_rank.Add(new Boomlagoon.JSON.JSONValue(x));
				});
				obj.Add("enchantCapPerRank", enchant_cap_per_rank);
			}
			{
				var enchant_required_point = new Boomlagoon.JSON.JSONArray();
				EnchantRequiredPoint.ForEach(( x ) => {
					enchant_required_point.Add(new Boomlagoon.JSON.JSONValue(x));
				});
				obj.Add("enchantRequiredPoint", enchant_required_point);
			}
			// These scalars are appended after the enchant arrays, so they come last in the
			// object.
			obj.Add("avatarFrameCount",    new Boomlagoon.JSON.JSONValue(AvatarFrameCount));
			obj.Add("questAreaNum",        new Boomlagoon.JSON.JSONValue(QuestAreaNum));
			obj.Add("questHardChanceMax",  new Boomlagoon.JSON.JSONValue(QuestHardChanceMax));
			obj.Add("guildRaidChanceMax",  new Boomlagoon.JSON.JSONValue(GuildRaidChanceMax));
			obj.Add("guildRaidOpenPoint",  new Boomlagoon.JSON.JSONValue(GuildRaidOpenPoint));
			obj.Add("guildRaidResetPoint", new Boomlagoon.JSON.JSONValue(GuildRaidResetPoint));
			obj.Add("guildRaidAddPrize",   new Boomlagoon.JSON.JSONValue(GuildRaidAddPrize));
			obj.Add("digDefenseMax",       new Boomlagoon.JSON.JSONValue(DigDefenseMax));
			obj.Add("digDefenseMin",       new Boomlagoon.JSON.JSONValue(DigDefenseMin));
			return obj;
		}
		
	}
	
	/// <summary>
	/// Pairs a name with an integer version. It is read through the constructor rather than through
	/// ISerializableJSONObject, and written back under the same two keys.
	/// </summary>
	public struct VersionInfoType {
		public string Name;
		public int Version;
		
		/// <summary>
		/// Each TryGet writes straight into a field through out. That satisfies the struct
		/// constructor's rule that every field is assigned before it returns.
		/// </summary>
		public VersionInfoType(Boomlagoon.JSON.JSONObject jobj) {
			jobj.TryGetString("name", out Name);
			jobj.TryGetInt("version", out Version);
		}

		public Boomlagoon.JSON.JSONObject ToJSONObject() {
			var obj = new Boomlagoon.JSON.JSONObject() {
				{ "name", new Boomlagoon.JSON.JSONValue(Name) },
				{ "version", new Boomlagoon.JSON.JSONValue(Version) }
			};
			return obj;
		}
	}

	// 闘技場報酬
	public struct ArenaRewardType : ISerializableJSONObject<ArenaRewardType> {
		public string From;
		public int Money, MoneyArena, Gem;
		public ItemType[] Items;

		/// <summary>
		/// Fills the fields of this struct and returns a copy of it. Because the struct is a value
		/// type, the caller uses the returned copy, so a default value becomes a filled one in a
		/// single expression.
		/// </summary>
		public ArenaRewardType FromJSONObject(Boomlagoon.JSON.JSONObject jobj) {
			jobj.TryGetString("from", out From);
			jobj.TryGetInt("money", out Money);
			jobj.TryGetInt("moneyArena", out MoneyArena);
			jobj.TryGetInt("gem", out Gem);
			
			Boomlagoon.JSON.JSONArray jarray;
			jobj.TryGetArray("items", out jarray);
			// Each array element is read as an object and passed to ItemType's constructor. An
			// items list with two entries gives an Items array of length 2, in the same order.
			Items = jarray.Select(( x ) => new ItemType(x.Obj)).ToArray();
			
			return this;
		}
		public Boomlagoon.JSON.JSONObject ToJSONObject() {
			var obj = new Boomlagoon.JSON.JSONObject() {
				{ "from", new Boomlagoon.JSON.JSONValue(From) },
				{ "money", new Boomlagoon.JSON.JSONValue(Money) },
				{ "moneyArena", new Boomlagoon.JSON.JSONValue(MoneyArena) },
				{ "gem", new Boomlagoon.JSON.JSONValue(Gem) }
			};
			{
				var items = new Boomlagoon.JSON.JSONArray();
				// Each item is written through ItemType.ToJSONObject, the mirror of the read path,
				// so every entry keeps its id and num keys.
				Items.ForEach(( x ) => {
					items.Add(x.ToJSONObject());
				});
				obj.Add("items", items);
			}
			return obj;
		}

		/// <summary>
		/// One reward entry, made of an item id and a count, stored under "id" and "num".
		/// </summary>
		public struct ItemType {
			public int Id, Num;

			public ItemType(Boomlagoon.JSON.JSONObject jobj) {
				jobj.TryGetInt("id", out Id);
				jobj.TryGetInt("num", out Num);
			}
			public Boomlagoon.JSON.JSONObject ToJSONObject() {
				var obj = new Boomlagoon.JSON.JSONObject() {
					{ "id", new Boomlagoon.JSON.JSONValue(this.Id) },
					{ "num", new Boomlagoon.JSON.JSONValue(this.Num) }
				};
				return obj;
			}
		}
	}

	// アイテムデータ
	public struct ItemDataType : ISerializableJSONObject<ItemDataType> {
		public string	   Id;
		public int		   Type;
		public string	   Name;
		public int		   EquipableLv;
		public int		   AutoSale;
		public int         Sell;
		public int         SoulId;
		public int         ConvertPoint;
		public EffectType  Effect;
		public int		   Power, Intellect, Speed;
		public int[]	   Bases;
		public int[]	   Options;
		public MaterialType[] Materials;
		public FragmentType	  Fragment;
		public ReelType		  Reel;
		/// <summary>
		/// Stored under the JSON key itemSynthesizeCost, and both directions use that key.
		/// </summary>
		public int		   SynthesizeCost;
		public string	   Describe;
		public int		   ShowFlg;

		/// <summary>
		/// Reads the scalar fields first. Then the effect, fragment and reel sub-objects are each
		/// handed to their own constructor, and the base, option and material arrays are projected
		/// into C# arrays.
		/// </summary>
		public ItemDataType FromJSONObject(Boomlagoon.JSON.JSONObject jobj) {
			jobj.TryGetString("id", out Id);
			jobj.TryGetInt("type", out Type);
			jobj.TryGetString("name", out Name);
			jobj.TryGetInt("equipableLv", out EquipableLv);
			jobj.TryGetInt("autoSale", out AutoSale);
			jobj.TryGetInt("sell", out Sell);
			jobj.TryGetInt("soulId", out SoulId);
			jobj.TryGetInt("convertPoint", out ConvertPoint);
			
			Boomlagoon.JSON.JSONObject jobjEffect;
			jobj.TryGetObject("effect", out jobjEffect);
			Effect = new EffectType(jobjEffect);

			jobj.TryGetInt("power", out Power);
			jobj.TryGetInt("intellect", out Intellect);
			jobj.TryGetInt("speed", out Speed);

			// One local array variable is reused for base, option and material. Each TryGetArray
			// overwrites it just before its Select runs, so each read call must stay directly
			// paired with its own projection.
			Boomlagoon.JSON.JSONArray jarray;

			jobj.TryGetArray("base", out jarray);
			// The cast to int truncates toward zero, so 3.7 becomes 3 and -1.5 becomes -1.
			Bases = jarray.Select(( x ) => (int)x.Number).ToArray();

			jobj.TryGetArray("option", out jarray);
			Options = jarray.Select(( x ) => (int)x.Number).ToArray();

			jobj.TryGetArray("material", out jarray);
			Materials = jarray.Select(( x ) => new MaterialType(x.Obj)).ToArray();

			Boomlagoon.JSON.JSONObject jobjFragment;
			jobj.TryGetObject("fragment", out jobjFragment);
			Fragment = new FragmentType(jobjFragment);

			Boomlagoon.JSON.JSONObject jobjReel;
			jobj.TryGetObject("reel", out jobjReel);
			Reel = new ReelType(jobjReel);

			jobj.TryGetInt("itemSynthesizeCost", out SynthesizeCost);

			jobj.TryGetString("describe", out Describe);

			jobj.TryGetInt("showFlg", out ShowFlg);
			
			return this;
		}
		/// <summary>
		/// Writes the keys that FromJSONObject reads, including the singular array keys base,
		/// option and material. An item read and written back keeps its key names.
		/// </summary>
		public Boomlagoon.JSON.JSONObject ToJSONObject() {
			var obj = new Boomlagoon.JSON.JSONObject() {
				{ "id", new Boomlagoon.JSON.JSONValue(this.Id) },
				{ "type", new Boomlagoon.JSON.JSONValue(this.Type) },
				{ "name", new Boomlagoon.JSON.JSONValue(this.Name) },
				{ "equipableLv", new Boomlagoon.JSON.JSONValue(this.EquipableLv) },
				{ "autoSale", new Boomlagoon.JSON.JSONValue(this.AutoSale) },
				{ "sell", new Boomlagoon.JSON.JSONValue(this.Sell) },
				{ "soulId", new Boomlagoon.JSON.JSONValue(this.SoulId) },
				{ "convertPoint", new Boomlagoon.JSON.JSONValue(this.ConvertPoint) },
				{ "effect", this.Effect.ToJSONObject() },
				{ "power", new Boomlagoon.JSON.JSONValue(this.Power) },
				{ "intellect", new Boomlagoon.JSON.JSONValue(this.Intellect) },
				{ "speed", new Boomlagoon.JSON.JSONValue(this.Speed) }
			};
			{
				var bases_list = new Boomlagoon.JSON.JSONArray();
				Bases.ForEach(( x ) => {
					bases_list.Add(x);
				});
				obj.Add("base", bases_list);
			}
			{
				var options_list = new Boomlagoon.JSON.JSONArray();
				Options.ForEach(( x ) => {
					options_list.Add(x);
				});
				obj.Add("option", options_list);
			}
			{
				var materials = new Boomlagoon.JSON.JSONArray();
				Materials.ForEach(( x ) => {
					materials.Add(x.ToJSONObject());
				});
				obj.Add("material", materials);
			}
			obj.Add("fragment", this.Fragment.ToJSONObject());
			obj.Add("reel", this.Reel.ToJSONObject());
			obj.Add("itemSynthesizeCost", new Boomlagoon.JSON.JSONValue(this.SynthesizeCost));
			obj.Add("describe", new Boomlagoon.JSON.JSONValue(this.Describe));
			obj.Add("showFlg", new Boomlagoon.JSON.JSONValue(this.ShowFlg));
			return obj;
		}

		/// <summary>
		/// An effect id with a list of integer parameters. The list keeps its JSON order in both
		/// directions.
		/// </summary>
		public struct EffectType {
			public int Id;
			public int[] Value;

			public EffectType(Boomlagoon.JSON.JSONObject jobj) {
				jobj.TryGetInt("id", out Id);
				
				Boomlagoon.JSON.JSONArray jarray;
				jobj.TryGetArray("value", out jarray);
				// Same truncating cast as the item arrays, applied to each effect parameter.
				Value = jarray.Select(( x ) => (int)x.Number).ToArray();
			}
			public Boomlagoon.JSON.JSONObject ToJSONObject() {
				var obj = new Boomlagoon.JSON.JSONObject() {
					{ "id", new Boomlagoon.JSON.JSONValue(this.Id) }
				};
				var value_list = new Boomlagoon.JSON.JSONArray();
				Value.ForEach(( x ) => {
					value_list.Add(x);
				});
				obj.Add("value", value_list);
				return obj;
			}
		}
		/// <summary>
		/// MaterialType, FragmentType and ReelType share the id/num shape but are separate types.
		/// Materials form an array on the item, while fragment and reel are single sub-objects.
		/// </summary>
		public struct MaterialType {
			public int	Id, Num;

			public MaterialType(Boomlagoon.JSON.JSONObject jobj) {
				jobj.TryGetInt("id", out Id);
				jobj.TryGetInt("num", out Num);
			}
			public Boomlagoon.JSON.JSONObject ToJSONObject() {
				var obj = new Boomlagoon.JSON.JSONObject() {
					{ "id", new Boomlagoon.JSON.JSONValue(this.Id) },
					{ "num", new Boomlagoon.JSON.JSONValue(this.Num) }
				};
				return obj;
			}
		}
		public struct FragmentType {
			public int	Id, Num;

			public FragmentType(Boomlagoon.JSON.JSONObject jobj) {
				jobj.TryGetInt("id", out Id);
				jobj.TryGetInt("num", out Num);
			}
			public Boomlagoon.JSON.JSONObject ToJSONObject() {
				var obj = new Boomlagoon.JSON.JSONObject() {
					{ "id", new Boomlagoon.JSON.JSONValue(this.Id) },
					{ "num", new Boomlagoon.JSON.JSONValue(this.Num) }
				};
				return obj;
			}
		}
		public struct ReelType {
			public int	Id, Num;

			public ReelType(Boomlagoon.JSON.JSONObject jobj) {
				jobj.TryGetInt("id", out Id);
				jobj.TryGetInt("num", out Num);
			}
			public Boomlagoon.JSON.JSONObject ToJSONObject() {
				var obj = new Boomlagoon.JSON.JSONObject() {
					{ "id", new Boomlagoon.JSON.JSONValue(this.Id) },
					{ "num", new Boomlagoon.JSON.JSONValue(this.Num) }
				};
				return obj;
			}
		}
	}

	// アイテムデータ
	public struct ItemEnchantType : ISerializableJSONObject<ItemEnchantType> {
		/// <summary>
		/// Enchant record with the same id, type, name and base/option layout as ItemDataType. Its
		/// second stat is read from and written to "psycho", where ItemDataType uses "intellect".
		/// </summary>
		public string	Id;
		public int		Type;
		public string	Name;
		public int		Power, Psycho, Speed;
		public int[]	Bases;
		public int[]	Options;

		public ItemEnchantType FromJSONObject(Boomlagoon.JSON.JSONObject jobj) {
			jobj.TryGetString("id", out Id);
			jobj.TryGetInt("type", out Type);
			jobj.TryGetString("name", out Name);
			jobj.TryGetInt("power", out Power);
			jobj.TryGetInt("psycho", out Psycho);
			jobj.TryGetInt("speed", out Speed);
			
			Boomlagoon.JSON.JSONArray jarray;
			jobj.TryGetArray("base", out jarray);
			// The array variable is reused here too: base is read and projected before option
			// overwrites it.
			Bases = jarray.Select(( x ) => (int)x.Number).ToArray();
			jobj.TryGetArray("option", out jarray);
			Options = jarray.Select(( x ) => (int)x.Number).ToArray();
			
			return this;
		}

		/// <summary>
		/// Writes the scalars first, then base and option as integer arrays, under the keys
		/// FromJSONObject reads.
		/// </summary>
		public Boomlagoon.JSON.JSONObject ToJSONObject() {
			var obj = new Boomlagoon.JSON.JSONObject() {
				{ "id", new Boomlagoon.JSON.JSONValue(this.Id) },
				{ "type", new Boomlagoon.JSON.JSONValue(this.Type) },
				{ "name", new Boomlagoon.JSON.JSONValue(this.Name) },
				{ "power", new Boomlagoon.JSON.JSONValue(this.Power) },
				{ "psycho", new Boomlagoon.JSON.JSONValue(this.Psycho) },
				{ "speed", new Boomlagoon.JSON.JSONValue(this.Speed) }
			};
			{
				var bases_list = new Boomlagoon.JSON.JSONArray();
				Bases.ForEach(( x ) => {
					bases_list.Add(x);
				});
				obj.Add("base", bases_list);
			}
			{
				var options_list = new Boomlagoon.JSON.JSONArray();
				Options.ForEach(( x ) => {
					options_list.Add(x);
				});
				obj.Add("option", options_list);
			}
			return obj;
		}
	}

	// フレンド申請/メール
	public struct MailFixedType : ISerializableJSONObject<MailFixedType> {
		public string	Id;
		public string	Name;
		public string	Body;
		
		/// <summary>
		/// A record made only of strings, read and written under id, name and body.
		/// </summary>
		public MailFixedType FromJSONObject(Boomlagoon.JSON.JSONObject jobj) {
			jobj.TryGetString("id", out Id);
			jobj.TryGetString("name", out Name);
			jobj.TryGetString("body", out Body);
			return this;
		}
		public Boomlagoon.JSON.JSONObject ToJSONObject() {
			var obj = new Boomlagoon.JSON.JSONObject() {
				{ "id", new Boomlagoon.JSON.JSONValue(this.Id) },
				{ "name", new Boomlagoon.JSON.JSONValue(this.Name) },
				{ "body", new Boomlagoon.JSON.JSONValue(this.Body) }
			};
			return obj;
		}
	}
	/// <summary>
	/// Maps an id to a sender string, stored under the keys id and from.
	/// </summary>
	public struct MailFromType : ISerializableJSONObject<MailFromType> {
		public string	Id;
		public string	From;

		/// <summary>
		/// Like the other FromJSONObject methods, it fills this struct and returns a copy.
		/// </summary>
		public MailFromType FromJSONObject(Boomlagoon.JSON.JSONObject jobj) {
			jobj.TryGetString("id", out Id);
			jobj.TryGetString("from", out From);
			return this;
		}

		public Boomlagoon.JSON.JSONObject ToJSONObject() {
			var obj = new Boomlagoon.JSON.JSONObject() {
				{ "id", new Boomlagoon.JSON.JSONValue(this.Id) },
				{ "from", new Boomlagoon.JSON.JSONValue(this.From) }
			};
			return obj;
		}
	}

	// 所持金の上限値
	public struct MoneyDataType : ISerializableJSONObject<MoneyDataType> {
		public string		Id;
		public int			Gem, Money, Max;

		/// <summary>
		/// Reads the id and the three integer values gem, money and max, and ToJSONObject writes
		/// them back under the same keys.
		/// </summary>
		public MoneyDataType FromJSONObject(Boomlagoon.JSON.JSONObject jobj) {
			jobj.TryGetString("id", out Id);
			jobj.TryGetInt("gem", out Gem);
			jobj.TryGetInt("money", out Money);
			jobj.TryGetInt("max", out Max);
			return this;
		}
		public Boomlagoon.JSON.JSONObject ToJSONObject() {
			var obj = new Boomlagoon.JSON.JSONObject() {
				{ "id", new Boomlagoon.JSON.JSONValue(this.Id) },
				{ "gem", new Boomlagoon.JSON.JSONValue(this.Gem) },
				{ "money", new Boomlagoon.JSON.JSONValue(this.Money) },
				{ "max", new Boomlagoon.JSON.JSONValue(this.Max) }
			};
			return obj;
		}
	}
}
