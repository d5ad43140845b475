using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Dalmeria.Arrow.Battle;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Menu.Home;
using Dalmeria.Arrow.Menu.Teaming;
using Dalmeria.Arrow.Menu.Unit;
using Dalmeria.Arrow.Menu.Upgrade;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Lib.JSON;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Arrow.Tests
{
	/// <summary>
	/// Units, equipment upgrade and team formation: the screens are made from their prefabs as the game
	/// makes them (the unit rows by Home's unit content, the roster), with the master data and replies of
	/// tests/Arrow.Tests/ServerData/Units. Units: 10000001 (Archer, front, level 1, its ring equipped), 10000002 (Mage,
	/// rear), 10000003 (Knight, middle, not owned, 10 soul stones).
	/// </summary>
	public class UnitTests : IDisposable
	{
		/// <summary>
		/// User unit ids. The master data keys these units under other ids; the Knight is 10000301
		/// in UnitData.
		/// </summary>
		private const int ARCHER = 10000001;
		private const int MAGE = 10000002;
		private const int KNIGHT = 10000003;
		private const int SWORD = 20010001;
		private const int POTION = 20300001;
		private const int DUST = 20400001;

		private readonly GameServerStandIn m_server = new GameServerStandIn();
		private readonly List<string> m_log = new List<string>();
		private readonly List<string> m_errors = new List<string>();

		public UnitTests()
		{
			TestWorld.NewDevice("units");
			EngineHost.LogHandler = line => { if (line.Contains("Exception")) { m_errors.Add(line); } };
			string data = Path.Combine(AppContext.BaseDirectory, "ServerData", "Units");
			TestWorld.StartServer(m_server, data, m_log);
			// One frame lets CheckResident start before the master data is loaded into
			// GameConstParameter.
			new GameObject("Scene").AddComponent<CheckResident>();
			EngineHost.RunFrame();
			// The master data is loaded straight from master.json; no parameter/get is sent.
			GameConstParameter.GetInstance().UpdateMasterData(new JSONBufferedObject(File.ReadAllText(Path.Combine(data, "master.json"))));

			GameParameter.UserInfoType user = GameParameter.GetInstance().UserInfo;
			user.Tutorial = new ApiArrowUserInfoReceive.JSONDataTutorial();
			// 1 on every int field. As in the Title tests, where 1 and 1 lead to Home, every
			// tutorial step counts as done.
			foreach (FieldInfo field in typeof(ApiArrowUserInfoReceive.JSONDataTutorial).GetFields().Where(x => x.FieldType == typeof(int)))
			{
				field.SetValue(user.Tutorial, 1);
			}
			user.Money = 5000;
			user.FreeGem = 100;
			// Archer has power 300 and its slot 0 equipped; Mage has power 200 and nothing
			// equipped. A team of both totals 500.
			user.Units = new Dictionary<int, GameParameter.UserInfoType.UnitType>
			{
				{ ARCHER, unit(1, 300, new[] { 1, 0, 0, 0, 0, 0 }) },
				{ MAGE, unit(1, 200, new[] { 0, 0, 0, 0, 0, 0 }) },
			};
			// Replaced before AddItem, so only the four items below exist.
			user.Items = new Dictionary<int, GameParameter.UserInfoType.ItemType>();
			GameParameter.GetInstance().AddItem(SWORD, 1);
			GameParameter.GetInstance().AddItem(POTION, 10);
			GameParameter.GetInstance().AddItem(DUST, 6);
			GameParameter.GetInstance().AddItem(MenuUnitListManager.CalcSoulStoneId(KNIGHT), 10);
			GameParameter.GetInstance().QuestInfo.UnitsId = new List<int>();
			// Destroyed so the roster is rebuilt from this user, not a previous test's.
			MenuUnitListManager.Destroy();
		}

		public void Dispose()
		{
			TestWorld.Stop(m_server);
			MenuUnitListManager.Destroy();
		}

		private static GameParameter.UserInfoType.UnitType unit(int level, int power, int[] equip)
		{
			// The GrownParams and SkillLv arrays are sized 3 and 5; a null array here would fail
			// when screens read them.
			return new GameParameter.UserInfoType.UnitType { Level = level, EvolveLv = 1, BattlePower = power, Equip = equip, GrownParams = new int[3], SkillLv = new int[5] };
		}

		private string[] requests(string command)
		{
			lock (m_log)
			{
				// Spaces are removed, so asserts compare JSON without spaces and the prefix reads
				// "[server]command".
				return m_log.Where(x => x.StartsWith("[server] " + command + " ")).Select(x => x.Replace(" ", "")).ToArray();
			}
		}

		private static T open<T>(string prefab) where T : Component
		{
			// The cast gives null for a missing prefab, and GetComponent then throws.
			var obj = UnityEngine.Object.Instantiate(Resources.Load(prefab)) as GameObject;
			return obj.GetComponent<T>();
		}

		private static object field(object owner, string name)
		{
			// A private field read by name. GetField returns null when it is renamed, and the test
			// throws.
			return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
		}

		/// <summary>The unit's row of the roster, which Home's Unit icon opens (once a test).</summary>
		private static MenuUnitListItem row(int unit_id)
		{
			// Booted only when no MenuUnitManager exists, so later calls in a test reuse the same
			// roster.
			if (UnityEngine.Object.FindObjectOfType<MenuUnitManager>() == null)
			{
				Assert.True(MenuHomeSceneBooter.BootScene("Unit"));
				EngineHost.RunFrames(2);
			}
			return MenuUnitListManager.GetInstance().GetUnitInfo(unit_id).ObjectListItem.GetComponent<MenuUnitListItem>();
		}

		/// <summary>A tap on an owned unit's row: its unit info.</summary>
		private static MenuUnitInfoMain openInfo(int unit_id)
		{
			row(unit_id).OnClickButtonMain();
			EngineHost.RunFrame();
			return UnityEngine.Object.FindObjectOfType<MenuUnitInfoMain>();
		}

		private static void pressYes()
		{
			Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<MessageBox>() != null, 60), "no dialog");
			MessageBox box = UnityEngine.Object.FindObjectOfType<MessageBox>();
			box.OnOpenEnd();
			box.OnYes();
			box.OnCloseEnd();
		}

		// ---- jobs ----

		[Fact]
		public void TheRosterListsOwnedThenUnlockableUnits_AndAnOwnedOneOpensItsInfoCard()
		{
			MenuUnitListItem item = row(ARCHER);
			Transform roster = item.transform.parent;
			// Owned units come first, then the unlockable one, each in id order.
			Assert.Equal(new[] { "ListItem_10000001", "ListItem_10000002", "ListItem_10000003" }, Enumerable.Range(0, roster.childCount).Select(i => roster.GetChild(i).name));
			Assert.Equal(LocalizeTable.GetText("UNIT_CONSTELLATION_NAME_10000101"), item.m_name.text);
			Assert.False(row(KNIGHT).m_locked_image.activeSelf);

			MenuUnitInfoMain info = openInfo(ARCHER);
			MenuUnitInfo card = (MenuUnitInfo)field(info, "m_info");
			Assert.Equal(LocalizeTable.GetText("UNIT_INFO_MAIN_LV") + "1", card.m_text_level.text);
			Assert.Equal("300", card.m_text_power.text);
			Assert.Equal(item.m_name.text, card.m_name.text);
			info.OnClose();
			EngineHost.RunFrames(2);
			// Closing the info sets FlagCloseMainInfo on the row that opened it.
			Assert.True(item.FlagCloseMainInfo);
			Assert.Null(UnityEngine.Object.FindObjectOfType<MenuUnitInfoMain>());
			Assert.Null(UnityEngine.Object.FindObjectOfType<MenuUnitInfo>());
			Assert.Empty(m_errors);
		}

		[Fact]
		public void UnlockFromSoulStones_AsksThePrice_SendsUnitEvolve_ThenItsRowOpensTheUnitInfo()
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
			EngineHost.RunFrames(3);
			MenuUnitListItem item = row(KNIGHT);
			item.OnClickButtonMain();
			// 1000 is the unlock rank 1 price in the rule test below.
			Assert.Equal(LocalizeTable.GetText("UNIT_UNLOCK_COFIRM", 1000), UnityEngine.Object.FindObjectOfType<MessageBox>().Message);
			pressYes();

			// Rank 1 means unlocked.
			Assert.True(EngineHost.RunUntil(() => MenuUnitListManager.GetInstance().GetUnitInfo(KNIGHT).Rank == 1, 300), "not unlocked");
			Assert.Contains("\"unitId\":10000003", Assert.Single(requests("unit/evolve")));
			// 150 comes from unit/evolve's reply.
			Assert.Equal(150, GameParameter.GetInstance().UserInfo.Units[KNIGHT].BattlePower);
			MenuGachaUnlockCharaRoot reveal = UnityEngine.Object.FindObjectOfType<MenuGachaUnlockCharaRoot>();
			reveal.OnOpenEnd();
			// The reveal must end before a tap on the row opens the unit info instead of the
			// unlock.
			reveal.OnCloseEnd();
			EngineHost.RunFrame();
			item.OnClickButtonMain();
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<MenuUnitInfoMain>());
			Assert.Empty(m_errors);
		}

		[Fact]
		public void HoldingAnExpItemUsesItUntilReleased_ThenSendsItemUseAndUnitStatus_AndTheRowShowsTheLevel()
		{
			openInfo(ARCHER).OnExpButton();
			Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<MenuUnitExpItem>() != null, 10), "no item");
			MenuUnitExpItem potion = UnityEngine.Object.FindObjectOfType<MenuUnitExpItem>();

			potion.OnClickPointerDown();
			// A one-frame hold uses exactly one item.
			EngineHost.RunFrames(1);
			potion.OnClickPointerUp();
			// 340 comes from unit/status's reply.
			Assert.True(EngineHost.RunUntil(() => GameParameter.GetInstance().UserInfo.Units[ARCHER].BattlePower == 340, 300), "no unit/status");
			Assert.Contains("\"itemId\":20300001,\"num\":1,\"unitId\":10000001", Assert.Single(requests("item/use")));
			Assert.Single(requests("unit/status"));
			Assert.Equal(2, row(ARCHER).m_chara_icon.Lv);
			Assert.Empty(m_errors);
		}

		[Fact]
		public void AnEmptySlotOpensTheItem_AndEquippingSendsUnitEquip()
		{
			MenuUnitInfoMain info = openInfo(ARCHER);
			// Slot 1 is empty, since Archer's Equip is [1,0,0,0,0,0].
			MenuUnitEquip slot = ((MenuUnitEquip[])field(info, "m_equip"))[1];
			Assert.Same(info.transform, slot.transform.parent.parent);
			Assert.Equal(MenuUnitListManager.EquipStateType.ABLE_EQUIP, MenuUnitListManager.GetInstance().GetUnitInfo(ARCHER).EquipList[1].state_type);

			slot.OnClickButton();
			EngineHost.RunFrame();
			MenuInventoryDisplayWindow window = UnityEngine.Object.FindObjectOfType<MenuInventoryDisplayWindow>();
			Assert.Equal(SWORD, window.IconId);
			window.OnEquipButton();
			Assert.True(EngineHost.RunUntil(() => info.FlagEquip, 300), "not equipped");
			Assert.Contains("\"equipNo\":1", Assert.Single(requests("unit/equip")));
			Assert.Equal(1, GameParameter.GetInstance().UserInfo.Units[ARCHER].Equip[1]);
		}

		[Fact]
		public void GradeUpAndRankUpSendTheirRequests_ThenShowTheirPopupsAfterTheWait()
		{
			GameParameter.UserInfoType user = GameParameter.GetInstance().UserInfo;
			// Grade-up needs all six slots equipped.
			user.Units[ARCHER].Equip = new[] { 1, 1, 1, 1, 1, 1 };
			user.Money = 40000;
			// Mage's stones are for the rank-up after OnNextButton moves to Mage.
			GameParameter.GetInstance().AddItem(MenuUnitListManager.CalcSoulStoneId(MAGE), 20);
			MenuUnitInfoMain info = openInfo(ARCHER);

			info.OnGradeUpButton();
			Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<MenuUnitQualityUp>() != null, 300), "no grade-up");
			Assert.Contains("\"unitId\":10000001", Assert.Single(requests("unit/promote")));
			MenuUnitQualityUp popup = UnityEngine.Object.FindObjectOfType<MenuUnitQualityUp>();
			Assert.Equal("MenuUnitQualityUp(Clone)", popup.name);
			Assert.Equal(1, MenuUnitListManager.GetInstance().GetUnitInfo(ARCHER).Grade);
			EngineHost.RunFrames(2);
			// The popup's main panel stays hidden for its first frames and is shown within 30
			// more.
			Assert.False(popup.m_main_panel.activeSelf);
			EngineHost.RunFrames(30);
			Assert.True(popup.m_main_panel.activeSelf);
			popup.OnClickOk();
			EngineHost.RunFrame();

			info.OnNextButton(false);
			info.OnRankUpButton();
			Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<MenuUnitQualityUp>() != null, 300), "no rank-up");
			Assert.Contains("\"unitId\":10000002", Assert.Single(requests("unit/evolve")));
			// The same component from another prefab; its name tells rank-up from grade-up.
			Assert.Equal("MenuUnitEvolution(Clone)", UnityEngine.Object.FindObjectOfType<MenuUnitQualityUp>().name);
			Assert.Empty(m_errors);
		}

		[Fact]
		public void UpgradeWithMaterials_FillsTheGauge_AndSendsUnitEnchant()
		{
			// in the Home scene, whose EventSystem the materials list sets its drag threshold on
			UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
			EngineHost.RunFrames(3);
			MenuUpgradeManager upgrade = open<MenuUpgradeManager>("Menu/Upgrade/Prefabs/MenuUpgrade");
			EngineHost.RunFrame();
			// These are master data ids, not user unit ids.
			Assert.Equal(new[] { "10000101", "10000201" }, upgrade.UnitDataList.Select(x => x.Id).ToArray());
			upgrade.OnEquipmentSelect(20100001);
			// Slot 0 holds the selected equipment.
			Assert.Equal(0, upgrade.SelectEquip);

			MenuUpgradeInventoryList list = upgrade.OnUpgradeButton();
			list.OnOpenEnd();
			EngineHost.RunFrames(2);
			// Three adds of the first material fill the gauge.
			for (int i = 0; i < 3; i++)
			{
				list.OnAddInventory(0);
			}
			Assert.True(EngineHost.RunUntil(() => ((Button)field(list, "m_upgrade_button")).interactable, 300), "gauge not full");
			list.OnUpgradeButton();
			Assert.True(EngineHost.RunUntil(() => GameParameter.GetInstance().UserInfo.Units[ARCHER].Equip[0] == 2, 300), "not upgraded");
			string sent = Assert.Single(requests("unit/enchant"));
			Assert.Contains("\"money\":100", sent);
			Assert.Contains("{\"id\":20400001,\"num\":3}", sent);
			// 6 dust minus the 3 used leaves 3.
			Assert.Equal(3, GameParameter.GetInstance().UserInfo.Items[DUST].Num);
			Assert.Empty(m_errors);
		}

		[Fact]
		public void AHeldMaterialAddsNoExtraOneOnRelease_AndATapAfterItAddsOne()
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
			EngineHost.RunFrames(3);
			MenuUpgradeManager upgrade = open<MenuUpgradeManager>("Menu/Upgrade/Prefabs/MenuUpgrade");
			EngineHost.RunFrame();
			upgrade.OnEquipmentSelect(20100001);
			MenuUpgradeInventoryList list = upgrade.OnUpgradeButton();
			list.OnOpenEnd();
			EngineHost.RunFrames(2);
			MenuUpgradeIcon dust = UnityEngine.Object.FindObjectsOfType<MenuUpgradeIcon>().Single(x => x.IconId == DUST);

			dust.OnIconPointerDown(DUST);
			// A 40-frame hold adds one, and the release adds no second.
			EngineHost.RunFrames(40);
			dust.OnIconPointerUp(DUST, true);
			EngineHost.RunFrames(10);
			Assert.Equal(1, list.GetUsedCount(DUST));

			dust.OnIconPointerDown(DUST);
			EngineHost.RunFrame();
			dust.OnIconPointerUp(DUST, true);
			EngineHost.RunFrames(10);
			// A short tap after the hold adds one more, making 2.
			Assert.Equal(2, list.GetUsedCount(DUST));
		}

		[Fact]
		public void ChoosingACharacterShowsIt_AndGemsUpgradeToTheCap()
		{
			MenuUpgradeManager upgrade = open<MenuUpgradeManager>("Menu/Upgrade/Prefabs/MenuUpgrade");
			EngineHost.RunFrame();
			MenuUpgradeSaintList saints = upgrade.OnCharaSelectButton();
			saints.OnSaintSelect(1);
			Assert.Equal(MAGE, upgrade.SelectUnitId);
			// Back to Archer, whose slot 0 is upgraded below.
			saints.OnSaintSelect(0);

			upgrade.OnEquipmentSelect(20100001);
			MenuUpgradeGemManager gems = upgrade.OnGemButton();
			// The gem price to reach the slot's cap.
			Assert.Equal(30, gems.GemCost);
			gems.OnOkButtonClicked();
			Assert.True(EngineHost.RunUntil(() => requests("unit/enchant").Length == 1, 300), "not sent");
			Assert.Contains("\"gem\":30", requests("unit/enchant")[0]);
		}

		[Fact]
		public void TeamFormation_AddsUnitsFrontToRear_AndOkKeepsTheTeam()
		{
			MenuTeamingManager teaming = MenuTeamingManager.InstantiateChat(false);
			var results = new List<MenuTeamingManager.ResultType>();
			teaming.OnFinished.AddListener(results.Add);
			EngineHost.RunFrame();
			Assert.Equal(2, teaming.NowSubIcons.Length);

			teaming.NowSubIcons.Single(x => x.GetComponent<MenuTeamingSubIcon>().UnitId == MAGE).GetComponent<MenuTeamingSubIcon>().OnIcon();
			teaming.AddUnit(ARCHER);
			EngineHost.RunFrame();
			MenuTeamingResultWindow result = (MenuTeamingResultWindow)field(teaming, "m_result_window");
			MenuTeamingRegularIcon[] row = result.RegularIconContainer.GetComponentsInChildren<MenuTeamingRegularIcon>();
			// The result row is front to rear: Archer (front) before Mage (rear), whatever the
			// order of selection.
			Assert.Equal(new[] { ARCHER, MAGE }, row.Select(x => x.UnitId).ToArray());
			// 300 + 200 = 500.
			Assert.Equal("500", result.TotalPowerText.text);
			Assert.True(teaming.NowSubIcons.All(x => x.GetComponent<MenuTeamingSubIcon>().IsSelected));

			teaming.OnDecide();
			Assert.Equal(new[] { MenuTeamingManager.ResultType.OK }, results);
			// The saved team keeps the order of selection: Mage, then Archer.
			Assert.Equal(new[] { MAGE, ARCHER }, GameParameter.GetInstance().QuestInfo.UnitsId);
			Assert.Empty(m_errors);
		}

		[Fact]
		public void ASelectedUnitsIconShowsGreyedOut()
		{
			MenuTeamingManager teaming = MenuTeamingManager.InstantiateChat(false);
			EngineHost.RunFrame();
			MenuTeamingSubIcon mage = teaming.NowSubIcons.Single(x => x.GetComponent<MenuTeamingSubIcon>().UnitId == MAGE).GetComponent<MenuTeamingSubIcon>();
			// The grey overlay inside the icon's CharIcon clone.
			GameObject inactive = mage.transform.Find("m_icon/CharIcon(Clone)/m_inactive_image").gameObject;
			Assert.False(inactive.activeSelf);

			mage.OnIcon();
			EngineHost.RunFrame();
			Assert.True(mage.IsSelected);
			Assert.True(inactive.activeSelf);
		}

		// ---- rules ----

		/// <summary>Unlock: the soul stones needed and the coin price follow the unit's unlock rank.</summary>
		[Theory]
		[InlineData(1, 9, 0, 1000)]
		[InlineData(2, 10, 0, 50000)]
		[InlineData(3, 80, 1, 200000)]
		public void UnlockNeedsTheStonesOfItsRank_AndCostsItsPrice(int unlock_rank, int stones, int unlockable, int price)
		{
			Dictionary<int, GameConstParameter.UnitDataType> table = GameConstParameter.GetInstance().UnitData;
			GameConstParameter.UnitDataType knight = table[10000301];
			knight.UnlockFlg = unlock_rank;
			// Stored back, so the table holds the change even if UnitDataType is copied on read.
			table[10000301] = knight;
			GameParameter.GetInstance().UserInfo.Items[MenuUnitListManager.CalcSoulStoneId(KNIGHT)].Num = stones;

			Assert.Equal(unlockable, MenuUnitListManager.GetInstance().GetCountUnlockable());
			Assert.Equal(price, MenuUnitListManager.GetMoneyUnlock(KNIGHT));
		}

		[Fact]
		public void HoldingAnExpItemStopsAtTheTeamLevelCap()
		{
			openInfo(ARCHER).OnExpButton();
			Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<MenuUnitExpItem>() != null, 10), "no item");
			MenuUnitExpItem potion = UnityEngine.Object.FindObjectOfType<MenuUnitExpItem>();

			potion.OnClickPointerDown();
			// However long the hold lasts, the level stays at 3 with exp 449.
			EngineHost.RunFrames(90);
			MenuUnitListManager.UnitInfo info = MenuUnitListManager.GetInstance().GetUnitInfo(ARCHER);
			Assert.Equal(3, info.Level);
			Assert.Equal(449, info.Exp);
			potion.OnClickPointerUp();
			Assert.True(EngineHost.RunUntil(() => requests("item/use").Length == 1, 300), "no item/use");
			// The release sends only the items used, 5 in all.
			Assert.Contains("\"num\":5", requests("item/use")[0]);
		}

		/// <summary>Grade-up needs every slot equipped; rank-up the soul stones, then the coins (short of coins: the offer to
		/// exchange gems); else nothing is sent.</summary>
		[Fact]
		public void GradeUpNeedsEverySlotEquipped_RankUpItsStonesThenItsCoins()
		{
			GameParameter.GetInstance().AddItem(MenuUnitListManager.CalcSoulStoneId(ARCHER), 20);
			MenuUnitInfoMain info = openInfo(MAGE);
			info.OnGradeUpButton();
			info.OnRankUpButton();
			// Mage has empty slots and no soul stones, so neither button opens anything.
			Assert.Null(UnityEngine.Object.FindObjectOfType<MessageBox>());

			info.ChangeUnit(ARCHER);
			info.OnGradeUpButton();
			info.OnRankUpButton();
			// Archer has its 20 stones but only 5000 coins, so the gem exchange is offered. Its
			// grade-up still fails, since only slot 0 is equipped.
			Assert.Equal(LocalizeTable.GetText("GOLDRUSH_BUY_COIN"), UnityEngine.Object.FindObjectOfType<MessageBox>().Message);
			EngineHost.RunFrames(10);
			Assert.Empty(requests("unit/promote"));
			Assert.Empty(requests("unit/evolve"));
		}

		[Fact]
		public void ASlotAtItsCapOrEmptyIsNotSelected_AndShortCoinsSendNothing()
		{
			GameParameter.UserInfoType user = GameParameter.GetInstance().UserInfo;
			// Slot 0 at 3 is at its cap. It cannot be selected, and there is no gem window.
			user.Units[ARCHER].Equip[0] = 3;
			MenuUpgradeManager upgrade = open<MenuUpgradeManager>("Menu/Upgrade/Prefabs/MenuUpgrade");
			EngineHost.RunFrame();
			upgrade.OnEquipmentSelect(20100001);
			Assert.Equal(-1, upgrade.SelectEquip);
			Assert.Null(upgrade.OnGemButton());
			Assert.False(upgrade.getIsEquipUpgradeChara(0));

			user.Units[ARCHER].Equip[0] = 1;
			// 99 coins is one short of the 100 an enchant sends.
			user.Money = 99;
			Assert.True(upgrade.getIsEquipUpgradeChara(0));
			upgrade.OnEquipmentSelect(20100001);
			MenuUpgradeInventoryList list = upgrade.OnUpgradeButton();
			list.OnOpenEnd();
			EngineHost.RunFrames(2);
			for (int i = 0; i < 3; i++)
			{
				list.OnAddInventory(0);
			}
			Assert.True(EngineHost.RunUntil(() => ((Button)field(list, "m_upgrade_button")).interactable, 300), "gauge not full");
			list.OnUpgradeButton();
			EngineHost.RunFrames(10);
			Assert.Empty(requests("unit/enchant"));
			// The shortfall shows a toast instead of a request.
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<Toast>());
		}

		[Fact]
		public void ATeamTakesFiveUnitsOnce_AndAnEmptyTeamIsRefused()
		{
			for (int i = 4; i <= 7; i++)
			{
				GameParameter.GetInstance().UserInfo.Units.Add(10000000 + i, unit(1, 100, new int[6]));
			}
			MenuTeamingManager teaming = MenuTeamingManager.InstantiateChallengeQuest();
			var results = new List<MenuTeamingManager.ResultType>();
			teaming.OnFinished.AddListener(results.Add);
			// An empty team is refused: OnFinished is not raised.
			teaming.OnDecide();
			Assert.Empty(results);

			Assert.True(teaming.AddUnit(ARCHER));
			// A unit already in the team is refused.
			Assert.False(teaming.AddUnit(ARCHER));
			foreach (int id in new[] { MAGE, 10000004, 10000005, 10000006 })
			{
				Assert.True(teaming.AddUnit(id));
			}
			// A sixth unit is refused; removing one frees its place.
			Assert.False(teaming.AddUnit(10000007));
			teaming.RemoveUnit(MAGE);
			Assert.True(teaming.AddUnit(10000007));

			teaming.OnDecide();
			// This kind ends with NEXT, not OK.
			Assert.Equal(new[] { MenuTeamingManager.ResultType.NEXT }, results);
			Assert.Equal(5, GameParameter.GetInstance().QuestInfo.UnitsId.Count);
		}

		/// <summary>The grand arena's teams share no unit; the defense teams are saved with grandArena/defense.</summary>
		[Fact]
		public void GrandArenaTeamsDoNotShareAUnit_AndTheDefenseIsSaved()
		{
			var status = new ApiArrowGrandArenaStatusReceive.JSONData();
			status.defenseUnitIds = new ApiArrowGrandArenaStatusReceive.JSONDataDefenseUnitIds
			{
				units0 = new List<ApiArrowGrandArenaStatusReceive.JSONDataDefenseUnitIdsUnits0> { new ApiArrowGrandArenaStatusReceive.JSONDataDefenseUnitIdsUnits0 { id = ARCHER } },
				units1 = new List<ApiArrowGrandArenaStatusReceive.JSONDataDefenseUnitIdsUnits1>(),
				units2 = new List<ApiArrowGrandArenaStatusReceive.JSONDataDefenseUnitIdsUnits2>(),
			};
			var enemy_units = new ApiArrowGrandArenaStatusReceive.JSONDataArenaEnemiesUnitIds
			{
				units0 = new List<ApiArrowGrandArenaStatusReceive.JSONDataArenaEnemiesUnitIdsUnits0>(),
				units1 = new List<ApiArrowGrandArenaStatusReceive.JSONDataArenaEnemiesUnitIdsUnits1>(),
				units2 = new List<ApiArrowGrandArenaStatusReceive.JSONDataArenaEnemiesUnitIdsUnits2>(),
			};
			status.arenaEnemies = new List<ApiArrowGrandArenaStatusReceive.JSONDataArenaEnemies>
			{
				new ApiArrowGrandArenaStatusReceive.JSONDataArenaEnemies { name = "Rival", power = new List<int> { 0, 0, 0 }, unitIds = enemy_units },
			};
			GameParameter.GetInstance().QuestInfo.GrandArenaStatus = status;
			MenuTeamingManager teaming = MenuTeamingManager.InstantiateGrandArena(false, 0);
			MenuTeamingGrandArenaData teams = teaming.GetComponent<MenuTeamingGrandArenaData>();

			teams.OnTeamIcon(1);
			// Team 1 cannot take Archer, who is already in team 0.
			Assert.False(teaming.AddUnit(ARCHER));
			Assert.True(teaming.AddUnit(MAGE));
			Assert.Equal(new[] { MAGE }, teams.Teams[1]);
			Assert.True(teaming.NowSubIcons.Single(x => x.GetComponent<MenuTeamingSubIcon>().UnitId == MAGE).GetComponent<MenuTeamingSubIcon>().IsSelected);

			bool saved = false;
			teaming.OnFinished.AddListener(x => saved = x == MenuTeamingManager.ResultType.OK);
			teaming.OnDecide();
			Assert.True(EngineHost.RunUntil(() => saved, 300), "not saved");
			Assert.Equal(new[] { "[server]grandArena/defense{\"unitIds\":[{\"units0\":[10000001],\"units1\":[10000002],\"units2\":[]}]}" }, requests("grandArena/defense"));
		}

		/// <summary>
		/// A battle starts with its kind's request and the team, in its kind's scene (the Battle scene told the kind);
		/// the battle's start data is read from that reply; Home is told the screen to reopen after the result.
		/// </summary>
		[Theory]
		[InlineData("Arena", "arena/start", "{\"battleId\":4001,\"unitIds\":[10000002]}", "BattleArena", BattleSystemManager.SystemType.NORMAL, "Arena")]
		[InlineData("Raid", "raid/start", "{\"battleId\":300102,\"units\":[{\"id\":10000002,\"eUserId\":0,\"eWorld\":0}],\"resetNum\":1}", "Battle", BattleSystemManager.SystemType.RAID, null)]
		[InlineData("Chat", "chat/battleStart", "{\"enemyUserId\":3,\"transactionId\":\"tx-1\",\"unitIds\":[10000002]}", "BattleMock", BattleSystemManager.SystemType.NORMAL, "Chat")]
		[InlineData("Dig", "cave/offenseStart", "{\"battleId\":7001,\"units\":[{\"id\":10000002,", "Battle", BattleSystemManager.SystemType.CAVE, null)]
		[InlineData("ChallengeQuest", "portal/start", "{\"battleId\":400101,\"units\":[{\"id\":10000002,", "Battle", BattleSystemManager.SystemType.PORTAL, "ChallengeQuest")]
		[InlineData("Crusade", "crusade/start", "{\"battleId\":8001,\"units\":[{\"id\":10000002,", "Battle", BattleSystemManager.SystemType.CRUSADE, "Crusade")]
		public void ABattleStartsWithItsKindsRequestAndTheTeam(string kind, string command, string sent, string scene, BattleSystemManager.SystemType type, string window)
		{
			string loaded = null;
			foreach (string name in new[] { "Battle", "BattleArena", "BattleMock" })
			{
				// Each registered scene records its own name when loaded.
				EngineHost.RegisterScene(name, () => loaded = name);
			}
			GameParameter.QuestInfoType quest = GameParameter.GetInstance().QuestInfo;
			quest.UnitsId = new List<int> { MAGE };
			// Raid uses its own quest id; every other kind shares one.
			quest.QuestId = (kind == "Raid") ? 300102 : 400101;
			quest.RaidAreaSelect = new ApiArrowRaidAreaReceive.JSONDataAreas { resetNum = 1 };
			quest.ChatStartSend = new ApiArrowChatBattleStartSend.JSONData { enemyUserId = 3, transactionId = "tx-1" };
			MenuTeamingManager teaming = kind == "Arena" ? MenuTeamingManager.InstantiateArena(true, 4001) : kind == "Raid" ? MenuTeamingManager.InstantiateRaid()
				: kind == "Chat" ? MenuTeamingManager.InstantiateChat(true) : kind == "Dig" ? MenuTeamingManager.InstantiateDig(true, 7001)
				: kind == "ChallengeQuest" ? MenuTeamingManager.InstantiateChallengeQuest() : MenuTeamingManager.InstantiateCrusade(8001);
			teaming.OnDecide();

			Assert.True(EngineHost.RunUntil(() => loaded != null, 300), "no battle; " + string.Join("\n", m_errors));
			Assert.Equal(scene, loaded);
			// The body after the "[server]command" prefix starts with the kind's fields and the
			// team.
			Assert.StartsWith(sent, Assert.Single(requests(command)).Substring(("[server]" + command).Length));
			// The system type sits in a private static field.
			Assert.Equal(type, typeof(BattleSystemManager).GetField("s_system_type", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
			Assert.Equal("start-1", quest.BattleStartData.transactionId);
			// Both ids come from the replies' start data: battleUnits starts with Mage, wavesPvp
			// with Archer.
			Assert.Equal(new[] { MAGE, ARCHER }, new[] { quest.BattleStartData.battleUnits[0].id, quest.BattleStartData.wavesPvp[0].id });
			// the result's Next goes Home, which reopens the screen it names
			Assert.Equal(window, GameParameter.GetInstance().OpenHomeWindow);
		}
	}
}
