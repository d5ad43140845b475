/*
 * Runs the upgrade panel where the player loads owned items into a gauge for one unit's equipment
 * slot and then pays coins to enchant it. Instantiate loads the prefab, stores the Arg and runs
 * setup, which sizes the gauge from the slot's rank. Once the opening animation calls OnOpenEnd,
 * createIcons builds one icon and one ItemDataList entry per eligible item. Icon presses only
 * queue add or remove operations, and Update applies one of them whenever the animated gauge has
 * caught up. A full gauge enables OnUpgradeButton, whose request applies the server's unit data
 * and deducts the used items on success.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Dalmeria.Arrow.Utility;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Dalmeria.Arrow.Battle.Hud;
using Dalmeria.Arrow.Menu.Tutorial;

namespace Dalmeria.Arrow.Menu.Upgrade
{
	public class MenuUpgradeInventoryList : MonoBehaviour
	{
		private const string PREFAB_PATH = "Menu/Upgrade/Prefabs/MenuUpgradeInventoryList";
		private const string ICON_PREFAB_PATH = "Menu/Upgrade/Prefabs/MenuUpgradeInventoryIcon";
		private const string ICON_OPTION_PREFAB_PATH = "Menu/Upgrade/Prefabs/MenuUpgradeInventoryOption";
		/// <summary>
		/// Default drag threshold put back into the EventSystem by OnDestroy, undoing the dpi-based
		/// value that Awake sets.
		/// </summary>
		private const int PointerMovedAmountThreshold = 5;

		/// <summary>
		/// Holds all per-open state; the private properties below forward to it, so ItemDataList
		/// lives inside the Arg.
		/// </summary>
		[SerializeField] private Arg m_arg = null;

		/// <summary>
		/// Remembered so OnRefresh can rerun the last chosen sort.
		/// </summary>
		private enum SortKind
		{
			PointAscending,
			PointDescending,
			NumDescending,
		}

		public enum ResultType
		{
			OK = 0,
			CLOSE = 1,
			CANCEL = 2,
		}

		[Serializable]
		public class Arg
		{
			[SerializeField] private RectTransform m_parent = null;
			[SerializeField] private bool m_is_sort_flg = false;
			/// <summary>
			/// EquipNo and UnitId together select UserInfo.Units[UnitId].Equip[EquipNo], from which
			/// UpgradeRank is derived.
			/// </summary>
			[SerializeField] private int m_equip_no;
			[SerializeField] private int m_unit_id;
			[SerializeField] private OnFinishedEvent m_on_finished = new OnFinishedEvent();
			/// <summary>
			/// One entry per created icon, in the same order as the indexes handed to the icons;
			/// createIcons clears and rebuilds it.
			/// </summary>
			[SerializeField] private List<InventoryData> m_item_data_list = new List<InventoryData>();

			public RectTransform Parent { get { return m_parent; } private set { m_parent = value; } }
			public OnFinishedEvent OnFinished { get { return m_on_finished; } set { m_on_finished = value; } }
			public List<InventoryData> ItemDataList { get { return m_item_data_list; } private set { m_item_data_list = value; } }
			public bool IsSortFlg { get { return m_is_sort_flg; } set { m_is_sort_flg = value; } }
			public int EquipNo { get { return m_equip_no; } set { m_equip_no = value; } }
			public int UnitId { get { return m_unit_id; } set { m_unit_id = value; } }

			/// <summary>
			/// These setters return the same Arg so calls chain, for example new
			/// Arg().SetParent(p).SetEquipNo(1).SetUnitId(5).
			/// </summary>
			public Arg SetParent(RectTransform parent)
			{
				Parent = parent;
				return this;
			}

			public Arg SetEquipNo(int no)
			{
				EquipNo = no;
				return this;
			}

			public Arg SetUnitId( int id )
			{
				UnitId = id;
				return this;
			}
		}

		[Serializable]
		public class OnFinishedEvent : UnityEvent
		{
		}

		/// <summary>
		/// Num is the stock count, Use is how many are loaded into the gauge, and Point is the
		/// gauge value of one unit; the icon shows Num minus Use.
		/// </summary>
		public class InventoryData
		{
			public int Id { get; set; }
			public int Num { get; set; }
			public int Use { get; set; }
			public int Point { get; set; }
			public MenuUpgradeIcon Icon { get; set; }
			public MenuUpgradeInventoryOption Option { get; set; }
		}

		/// <summary>
		/// Searches by item id; an id that is not in the list makes FirstOrDefault return null, so
		/// callers must pass a listed id.
		/// </summary>
		public int GetUsedCount(int item_id)
		{
			InventoryData inventoryData = ItemDataList.FirstOrDefault(x => x.Id == item_id);
			return inventoryData.Use;
		}

		private RectTransform Parent { get { return m_arg.Parent; } }
		private OnFinishedEvent OnFinished { get { return m_arg.OnFinished; } set { m_arg.OnFinished = value; } }
		private List<InventoryData> ItemDataList { get { return m_arg.ItemDataList; } }
		private bool IsSortFlg { get { return m_arg.IsSortFlg; } set { m_arg.IsSortFlg = value; } }
		private int EquipNo { get { return m_arg.EquipNo; } set { m_arg.EquipNo = value; } }
		private int UnitId { get { return m_arg.UnitId; } set { m_arg.UnitId = value; } }
		/// <summary>
		/// Stored equip value minus one, used as the index into EnchantRequiredPoint and
		/// EnchantCostCoin; a stored 3 reads index 2, and a stored 0 gives -1, which setup and
		/// OnUpgradeButton treat as no upgrade.
		/// </summary>
		private int UpgradeRank { get { return GameParameter.GetInstance().UserInfo.Units[UnitId].Equip[EquipNo] - 1; } }

		[SerializeField] private Animator m_animator = null;

		private List<GameObject> m_inventory_list;
		[SerializeField] private Transform m_list_direction = null;

		[SerializeField] private Scrollbar m_scroll_bar = null;

		[SerializeField] private CharaStateGauge m_upgrade_gauge = null;      // 強化度バー
		[SerializeField] private Text m_upgrade_cost = null;
		[SerializeField] private Button m_upgrade_button = null;
		[SerializeField] private Text m_point_text = null;
		[SerializeField] private Image m_gauge_image = null;
		[SerializeField] private GameObject m_gauge_up_effect = null;
		/// <summary>
		/// Pending presses: an add stores the index itself, a remove stores its bitwise complement,
		/// so index 2 becomes 2 or ~2 = -3 and the sign tells Update which to run.
		/// </summary>
		Queue<int> m_gauge_operation_queue = new Queue<int>();

		/// <summary>
		/// Points from the last add that overflowed the gauge maximum, so a later remove takes off
		/// only what actually entered the gauge.
		/// </summary>
		private float m_surplus_value;
		/// <summary>
		/// Keeps the full-gauge tutorial check in Update to one run per open.
		/// </summary>
		private bool m_is_tutorial;

		private SortKind m_sort_kind;
		/// <summary>
		/// Kept so a new sort can stop a running one before both reparent icons at once.
		/// </summary>
		private Coroutine m_sort_coroutine;

		private void setArg (Arg arg){
			m_arg = arg;
		}

		private MenuUpgradeInventoryList ()
		{
		}

		/// <summary>
		/// Sets the same Exit animator parameter that OnClose sets, without OnClose's sound or
		/// missing-animator fallback.
		/// </summary>
		void startFadeout()
		{
			m_animator.SetBool("Exit", true);
		}

		/// <summary>
		/// 生成 ※
		/// </summary>
		/// <param name="arg"></param>
		public static MenuUpgradeInventoryList Instantiate ( Arg arg )
		{
			// 生成
			MenuUpgradeInventoryList scr = ((GameObject)GameObject.Instantiate( Resources.Load(PREFAB_PATH))).GetComponent<MenuUpgradeInventoryList>();

			// setArg has to come first because setup reads UpgradeRank through m_arg.
			scr.setArg( arg );
			scr.setup();

			return scr;
		}

		private void setup()
		{
			int uprank = UpgradeRank;
			// A negative rank sets only the maximum, to 0, so there are no points to fill;
			// OnUpgradeButton still refuses on its own rank check.
			if (uprank < 0) {
				SetUpgradeGaugeValueMax(0f);
				m_upgrade_cost.text = "0";
			} else {
				GameConstParameter.GameInfoType gameInfo = GameConstParameter.GetInstance().GameInfo;
				// Resets the value to 0 and uses the rank to read both the required points and the
				// coin cost.
				SetUpgradeGaugeValue(gameInfo.EnchantRequiredPoint[uprank], false);
				m_upgrade_cost.text = gameInfo.EnchantCostCoin[uprank].ToString();
			}
			m_surplus_value = 0;
			m_is_tutorial = false;

			// Starts disabled; from here on Update enables it exactly when the gauge is full.
			m_upgrade_button.interactable = false;
		}

		/// <summary>
		/// Waits for both prefab loads to finish across frames, then builds the entries; IsSortFlg
		/// is false while building and true once done.
		/// </summary>
		IEnumerator createIcons()
		{
			// 初期化

			// アイコン作成

			// アイコンロード
			ResourceRequest load_req = Resources.LoadAsync(ICON_PREFAB_PATH);
			while (!load_req.isDone) {
				yield return null;
			}
			UnityEngine.Object icon_src = load_req.asset;

			// アイコンオプションロード
			ResourceRequest load_opt_req = Resources.LoadAsync(ICON_OPTION_PREFAB_PATH);
			while (!load_opt_req.isDone) {
				yield return null;
			}
			UnityEngine.Object option_src = load_opt_req.asset;

			int index = 0;
			bool is_icon_create = false;
			IsSortFlg = false;

			// The list lives in the Arg, so clearing it keeps a reused Arg from carrying entries
			// into the new build.
			ItemDataList.Clear();

			// 下固定
			if (m_scroll_bar) {
				m_scroll_bar.value = 1;
			}

			foreach (int itemId in EnumInventoryID()) {
				int point = GetInventoryPoint(itemId);
				// Items worth no points get no icon and no entry, so index counts only shown icons
				// and stays equal to the entry's list position.
				if (point <= 0) {
					continue;
				}

				InventoryData itemData = new InventoryData();
				itemData.Point = point;

				GameObject obj = (GameObject)GameObject.Instantiate(icon_src);
				// inskey付与
				obj.name = "Inventory_" + index.ToString("00");

				// データ取得
				MenuUpgradeIcon icon = obj.GetComponent<MenuUpgradeIcon>();
				icon.IconId = itemId;

				itemData.Id = itemId;
				itemData.Icon = icon;
				// The index given here equals the position the entry is added at further down.
				icon.setInfo(this, index);

				// 所持数
				int ownedCount = MenuInventoryDataUtility.GetStockCount(itemId);
				icon.OwnedCount = ownedCount;
				itemData.Num = ownedCount;
				itemData.Use = 0;

				// 一覧に並べる
				RectTransform rect = obj.GetComponent<RectTransform>();
				rect.SetParent(m_list_direction, false);

				// オプション
				MenuUpgradeInventoryOption opt = icon.Option;
				// Moving the option to the last sibling draws it above its siblings in the UI.
				opt.gameObject.transform.SetAsLastSibling();

				ItemDataList.Add(itemData);
				index += 1;

				// 最初の一つだけチュートリアル
				if (is_icon_create == false) {
					if (TutorialManager.IsComplete(TutorialManager.Id.UPGRADE) == false) {
						Button firstButton = obj.GetComponentInChildren<Button>();
						TutorialManager.Arg tutArg = new TutorialManager.Arg();
						tutArg.SetDemoId("99036", "S");
						tutArg.SetTargetButton(firstButton).SetDiableAllButton(true);
						tutArg.SetCompleteId(TutorialManager.Id.UPGRADE);
						TutorialManager.Instantiate(tutArg);
					}

					is_icon_create = true;
				}
			}

			IsSortFlg = true;
		}

		/// <summary>
		/// Yields the ids of items with positive stock that exist in the item table and have a
		/// positive ConvertPoint. Effect id 2 items come first, each group ordered by stock
		/// descending and then by id. For example gem A with 3, gem B with 5 and other item C with
		/// 10 yield B, A, C. m_sort_kind is set to NumDescending because this order matches
		/// onInventorySort3.
		/// </summary>
		private IEnumerable<int> EnumInventoryID()
		{
			m_sort_kind = SortKind.NumDescending;

			Dictionary<int,GameConstParameter.ItemDataType> item_data = GameConstParameter.GetInstance().ItemData;
			List<int> keys = GameParameter.GetInstance().UserInfo.Items.Where(x => x.Value.Num > 0).Where(x => item_data.ContainsKey(x.Key)).Where(x => (0 < item_data[x.Key].ConvertPoint)).Select(x => x.Key).ToList();
			keys.Sort((a, b) => {
				GameConstParameter.ItemDataType ai = GameConstParameter.GetInstance().ItemData[a];
				GameConstParameter.ItemDataType bi = GameConstParameter.GetInstance().ItemData[b];

				bool isa_gem = (ai.Effect.Id == 2);
				bool isb_gem = (bi.Effect.Id == 2);

				if (isa_gem && isb_gem) {
					var ad = GameParameter.GetInstance().UserInfo.Items[a];
					var bd = GameParameter.GetInstance().UserInfo.Items[b];
					if (ad.Num != bd.Num) {
						return bd.Num - ad.Num;
					}
					return a - b;
				} else
				if (isa_gem && !isb_gem) {
					return -1;
				} else
				if (!isa_gem && isb_gem) {
					return 1;
				}
				else {
					var ad1 = GameParameter.GetInstance().UserInfo.Items[a];
					var bd1 = GameParameter.GetInstance().UserInfo.Items[b];
					if (ad1.Num != bd1.Num) {
						return bd1.Num - ad1.Num;
					}
					return a - b;
				}
			});

			foreach (int id in keys){
				yield return id;
			}
			yield break;
		}

		public void OnAddInventory(int index)
		{
			// Rejects presses with an error sound when the gauge is already full or the item has
			// no stock left.
			if (m_upgrade_gauge.Value == m_upgrade_gauge.MaxValue) {
				CommonSE.PlayError();
				return;
			}

			if (index < ItemDataList.Count) {
				// Use does not yet count presses still waiting in the queue, so onAddInventory
				// repeats both checks when the entry is applied.
				if (ItemDataList[index].Num - ItemDataList[index].Use <= 0) {
					CommonSE.PlayError();
					return;
				}
			}

			CommonSE.PlaySelect();
			m_gauge_operation_queue.Enqueue(index);
		}

		/// <summary>
		/// Applies a queued add: adds one unit's points to the gauge, raises Use and refreshes the
		/// icon's count, silently skipping if the gauge filled or the stock ran out meanwhile.
		/// </summary>
		private void onAddInventory(int index)
		{
			if (m_upgrade_gauge.Value == m_upgrade_gauge.MaxValue) {
				return;
			}

			if (ItemDataList[index].Num - ItemDataList[index].Use <= 0) {
				return;
			}

			DebugLog.Use9523("OnAddInventory: " + index, DebugLog.Level.INFO);
			AddUpgradeGaugeValue(ItemDataList[index].Point);

			ItemDataList[index].Use++;
			InventoryInfoUpdate(index);
		}

		/// <summary>
		/// Queues without checks; onSubInventory ignores the operation if nothing of that item is
		/// loaded by then.
		/// </summary>
		public void OnSubInventory( int index )
		{
			CommonSE.PlaySelect();
			m_gauge_operation_queue.Enqueue(~index);
		}

		/// <summary>
		/// Applies a queued remove, or is called directly from OnRefresh, undoing one unit's points
		/// and Use.
		/// </summary>
		private void onSubInventory(int index)
		{
			if (ItemDataList[index].Use <= 0) {
				return;
			}

			DebugLog.Use9523("OnSubInventory: " + index, DebugLog.Level.INFO);
			SubUpgradeGaugeValue(ItemDataList[index].Point);

			ItemDataList[index].Use--;
			InventoryInfoUpdate(index);
		}

		/// <summary>
		/// Effect id 2 items are worth their first effect value, others their ConvertPoint, and an
		/// id missing from the table is worth 0, which createIcons skips.
		/// </summary>
		public int GetInventoryPoint(int item_id)
		{
			if (GameConstParameter.GetInstance().ItemData.ContainsKey(item_id)) {
				GameConstParameter.ItemDataType item_data = GameConstParameter.GetInstance().ItemData[item_id];
				if (item_data.Effect.Id == 2) {
					return item_data.Effect.Value[0];
				}
				else {
					return item_data.ConvertPoint;
				}
			}
			return 0;
		}

		public void SetUpgradeGaugeValue( float max_value, bool is_update=true )
		{
			// Empties the gauge and animates rises smoothly but drops instantly.
			m_upgrade_gauge.Value = 0f;
			m_upgrade_gauge.AddActSmooth = true;
			m_upgrade_gauge.DecActSmooth = false;
			m_upgrade_gauge.MaxValue = max_value;
		}

		public void SetUpgradeGaugeValueMax( float max_value )
		{
			m_upgrade_gauge.MaxValue = max_value;
		}

		/// <summary>
		/// Clamps at the maximum and keeps the overflow: with Value 80, Max 100 and add 30, the
		/// surplus becomes 10 and Value becomes 100. The surplus is overwritten, not summed.
		/// </summary>
		public void AddUpgradeGaugeValue( float add_value )
		{
			if (add_value < 0) {
				return;
			}
			if (m_upgrade_gauge.Value + add_value > m_upgrade_gauge.MaxValue) {
				m_surplus_value = m_upgrade_gauge.Value + add_value - m_upgrade_gauge.MaxValue;
				add_value = m_upgrade_gauge.MaxValue - m_upgrade_gauge.Value;
			}
			m_upgrade_gauge.Value += add_value;
		}

		/// <summary>
		/// Removing first eats into the surplus: with surplus 10 and sub 30, the gauge drops by 20
		/// and the surplus becomes -20, which the &gt; 0 test then treats as none; with sub 5 the
		/// gauge stays put and the surplus becomes 5.
		/// </summary>
		public void SubUpgradeGaugeValue( float sub_value )
		{
			if (sub_value < 0) {
				return;
			}
			if (m_surplus_value > 0) {
				float old_value = sub_value;
				if (sub_value - m_surplus_value < 0) {
					sub_value = 0;
				}
				else {
					sub_value -= m_surplus_value;
				}
				m_surplus_value -= old_value;
			}
			m_upgrade_gauge.Value -= sub_value;
		}

		public void InventoryInfoUpdate(int index)
		{
			// 所持数はアイコン上で減少させる。
			ItemDataList[index].Icon.OwnedCount = ItemDataList[index].Num - ItemDataList[index].Use;
		}

		/// <summary>
		/// Destroys the whole GameObject, which runs OnDestroy.
		/// </summary>
		public static void Destroy(MenuUpgradeInventoryList arg)
		{
			GameObject.Destroy(arg.gameObject);
		}

		#region MonoBehaviour
		/// <summary>
		/// 初期化
		/// </summary>
		public void Awake()
		{
			// 親を前面に持ってくる
			GameObject front = ResidentUI2D.GetFrontGameObject();
			if (front) {
				// Reparents under the front UI object so the panel draws above the other screens.
				this.transform.SetParent(front.transform, false);
			}

			const int FingerTouchCmPerPixel = 8;
			const int TouchEventsPerCm = 300;
			// Scales the drag threshold with screen density: 8 × dpi / 300, so 300 dpi gives 8
			// pixels and 450 dpi gives 12.
			int pixel_drag_threshold = (int)(FingerTouchCmPerPixel * Screen.dpi / TouchEventsPerCm);

			EventSystem.current.pixelDragThreshold = pixel_drag_threshold;
		}

		/// <summary>
		/// 終了
		/// </summary>
		public void OnDestroy()
		{
			// 終了コールバック
			OnFinished.Invoke();
			EventSystem.current.pixelDragThreshold = PointerMovedAmountThreshold;
		}

		/// <summary>
		/// 毎フレーム処理
		/// </summary>
		private void Update()
		{
			if ((m_upgrade_gauge.Value == m_upgrade_gauge.MaxValue)) {
				if (m_upgrade_button.interactable == false) {
					m_upgrade_button.interactable = true;
				}
			} else {
				if (m_upgrade_button.interactable == true) {
					m_upgrade_button.interactable = false;
				}
			}

			// Offers the UPGRADE_MAXIMUM tutorial the first time the gauge fills in this open, if
			// it is not yet complete.
			if (!m_is_tutorial && (m_upgrade_gauge.Value == m_upgrade_gauge.MaxValue)) {
				if (TutorialManager.IsComplete(TutorialManager.Id.UPGRADE_MAXIMUM) == false) {
					TutorialManager.Arg tutArg = new TutorialManager.Arg();
					tutArg.SetDemoId("99037", "S");
					tutArg.SetTargetButtonName("CoinButton").SetDiableAllButton(true);
					tutArg.SetCompleteId(TutorialManager.Id.UPGRADE_MAXIMUM);
					TutorialManager.Instantiate(tutArg);
				}
				m_is_tutorial = true;
			}

			string uppoint0_str = ((int)m_upgrade_gauge.MaxValue).ToString();
			// Pads the current value to the width of the maximum, so 80 of 1500 shows as "
			// 80/1500".
			string uppoint1_str = string.Format("{0," + uppoint0_str.Length.ToString() + "}", m_upgrade_gauge.Value);
			m_point_text.text = uppoint1_str + "/" + uppoint0_str;

			// Applies at most one queued press per frame, and only after the displayed value has
			// caught up with the real one, so each press animates in turn.
			if ((m_gauge_operation_queue.Count != 0) && (m_upgrade_gauge.Value == m_upgrade_gauge.DisplayValue)) {
				int index = m_gauge_operation_queue.Dequeue();
				if (0 <= index) {
					this.onAddInventory(index);
				}
				else {
					this.onSubInventory(~index);
				}
			}

			// Fills from the animated value; a maximum of 0 gives 0 instead of dividing by zero.
			m_gauge_image.fillAmount = (m_upgrade_gauge.MaxValue != 0) ? (m_upgrade_gauge.DisplayValue / m_upgrade_gauge.MaxValue) : 0;

			bool up_istweeen = m_upgrade_gauge.DisplayValue < m_upgrade_gauge.Value;
			// Shows the rise effect only while the display is still climbing toward the value with
			// smoothing on.
			m_gauge_up_effect.SetActive(up_istweeen && m_upgrade_gauge.AddActSmooth);
		}

		/// <summary>
		/// 開閉アニメーションの終了
		/// </summary>
		public void OnOpenEnd()
		{
			// Icons are built only after the opening animation ends.
			this.StartCoroutine( createIcons() );
		}

		/// <summary>
		/// 閉じアニメーションの終了
		/// </summary>
		public void OnCloseEnd()
		{
			// Destroy(this) binds to the static overload above, so the whole GameObject is
			// destroyed, not only this component.
			Destroy(this);
		}

		/// <summary>
		/// Plays the close animation when there is an animator, otherwise destroys the panel at
		/// once.
		/// </summary>
		public void OnClose()
		{
			CommonSE.PlayCancel();
			Animator anim = this.gameObject.GetComponent<Animator>();
			if (anim) {
				anim.SetBool("Exit", true);
			}
			else {
				Destroy(this);
			}
		}

		public void OnUpgradeButton()
		{
			// Requires a full gauge and a valid rank, then checks the coin cost at that rank
			// against the player's money and shows a toast when short.
			if (m_upgrade_gauge.Value != m_upgrade_gauge.MaxValue || UpgradeRank < 0) {
				return;
			}

			int money = GameConstParameter.GetInstance().GameInfo.EnchantCostCoin[UpgradeRank];
			if (GameParameter.GetInstance().UserInfo.Money < money) {
				Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("NETWORK_ERROR_903")));
				return;
			}

			this.StartCoroutine(this.procSyncUnitEnchant());
		}

		/// <summary>
		/// Sends one request listing each entry with Use above 0 and ends at once; the results
		/// arrive later in the HTTP callbacks.
		/// </summary>
		IEnumerator<System.Object> procSyncUnitEnchant()
		{

			// 通信
			ApiArrowUnitEnchantSend.JSONData jsonsend = new ApiArrowUnitEnchantSend.JSONData();
			ApiArrowUnitEnchantReceive.JSONData jsonrec = new ApiArrowUnitEnchantReceive.JSONData();
			jsonsend.unitId = this.UnitId;
			jsonsend.equipNo = this.EquipNo;
			jsonsend.gem = 0;
			jsonsend.money = GameConstParameter.GetInstance().GameInfo.EnchantCostCoin[this.UpgradeRank];
			jsonsend.items = new List<ApiArrowUnitEnchantSend.JSONDataItems>();
			jsonsend.items.Clear();
			int item_num = ItemDataList.Count;
			for (int i = 0; i < item_num; i++) {
				if (ItemDataList[i].Use <= 0) {
					continue;
				}
				ApiArrowUnitEnchantSend.JSONDataItems item = new ApiArrowUnitEnchantSend.JSONDataItems();
				item.id = ItemDataList[i].Id;
				item.num = ItemDataList[i].Use;
				jsonsend.items.Add(item);
			}

			// 開始
			HTTPConnection http = HTTPConnection.Run("unit/enchant", jsonsend, jsonrec);
			http.OnSuccess.AddListener( (response) => {
				ApiArrowUnitEnchantReceive.JSONData rget = response.Responce as ApiArrowUnitEnchantReceive.JSONData;

				// Starts closing the panel, then copies the server's unit data into the local user
				// info and deducts the sent item counts.
				this.OnClose();
				AudioManager.PlaySECommon("MENU_ACCESSORIES_POWER_UP", 0f);

				// パラメータ反映
				GameParameter.UserInfoType.UnitType unitInfo = GameParameter.GetInstance().UserInfo.Units[rget.unitId];

				unitInfo.Level = rget.level;
				unitInfo.EvolveLv = rget.evolveLv;
				unitInfo.PromoteLv = rget.promoteLv;
				rget.grownParams.CopyTo(unitInfo.GrownParams);
				unitInfo.BattlePower = rget.battlePower;
				rget.equip.CopyTo(unitInfo.Equip);
				foreach (ApiArrowUnitEnchantSend.JSONDataItems item in jsonsend.items) {
					GameParameter.GetInstance().AddItem(item.id, -item.num);
				}
			});
			// On error only a log is written; the panel stays open with its loaded counts.
			http.OnError.AddListener( (response) => {
				DebugLog.Use9538("unit/enchant OnError", DebugLog.Level.INFO);
			});
			yield break;
		}

		public void OnInventorySort1()
		{
			// Stops a running sort so two coroutines never reorder icons at the same time.
			if (m_sort_coroutine != null) {
				this.StopCoroutine(m_sort_coroutine);
			}
			m_sort_coroutine = this.StartCoroutine(this.onInventorySort1());
		}

		/// <summary>
		/// Hides the icons, sorts entries with effect id 2 items first by ascending effect value,
		/// then the others by ascending Point, ties by id, and over following frames reparents,
		/// shows and re-indexes one icon per frame so each icon's index matches its new list
		/// position.
		/// </summary>
		public IEnumerator onInventorySort1()
		{
			m_sort_kind = SortKind.PointAscending;

			CommonSE.PlayOK();

			int item_num = ItemDataList.Count;
			for (int i = 0; i < item_num; i++) {
				ItemDataList[i].Icon.gameObject.SetActive(false);
			}

			// 昇順でソート
			ItemDataList.Sort((a, b) => {
				GameConstParameter.ItemDataType ai = GameConstParameter.GetInstance().ItemData[a.Id];
				GameConstParameter.ItemDataType bi = GameConstParameter.GetInstance().ItemData[b.Id];

				bool isa_gem = (ai.Effect.Id == 2);
				bool isb_gem = (bi.Effect.Id == 2);

				if (isa_gem && isb_gem) {
					if (ai.Effect.Value[0] != bi.Effect.Value[0]) {
						return ai.Effect.Value[0] - bi.Effect.Value[0];
					}
					return a.Id - b.Id;
				} else
				if (isa_gem && !isb_gem) {
					return -1;
				} else
				if (!isa_gem && isb_gem) {
					return 1;
				}
				else {
					if (a.Point != b.Point) {
						return a.Point - b.Point;
					}
					return a.Id - b.Id;
				}
			});

			for (int i = 0; i < item_num; i++) {
				RectTransform rect = ItemDataList[i].Icon.GetComponent<RectTransform>();
				rect.SetParent(m_list_direction, false);
				ItemDataList[i].Icon.gameObject.SetActive(true);
				ItemDataList[i].Icon.setInfo(this, i);
				yield return null;
			}
		}

		public void OnInventorySort2()
		{
			if (m_sort_coroutine != null) {
				this.StopCoroutine(m_sort_coroutine);
			}
			m_sort_coroutine = this.StartCoroutine(this.onInventorySort2());
		}

		/// <summary>
		/// Same as onInventorySort1 but with values and points descending; effect id 2 items still
		/// come first.
		/// </summary>
		IEnumerator onInventorySort2()
		{
			m_sort_kind = SortKind.PointDescending;

			CommonSE.PlayOK();

			int item_num = ItemDataList.Count;
			for (int i = 0; i < item_num; i++) {
				ItemDataList[i].Icon.gameObject.SetActive(false);
			}

			// 降順でソート
			ItemDataList.Sort((a, b) => {
				GameConstParameter.ItemDataType ai = GameConstParameter.GetInstance().ItemData[a.Id];
				GameConstParameter.ItemDataType bi = GameConstParameter.GetInstance().ItemData[b.Id];

				bool isa_gem = (ai.Effect.Id == 2);
				bool isb_gem = (bi.Effect.Id == 2);

				if (isa_gem && isb_gem) {
					if (ai.Effect.Value[0] != bi.Effect.Value[0]) {
						return bi.Effect.Value[0] - ai.Effect.Value[0];
					}
					return a.Id - b.Id;
				} else
				if (isa_gem && !isb_gem) {
					return -1;
				} else
				if (!isa_gem && isb_gem) {
					return 1;
				}
				else {
					if (a.Point != b.Point) {
						return b.Point - a.Point;
					}
					return a.Id - b.Id;
				}
			});

			for (int i = 0; i < item_num; i++) {
				RectTransform rect = ItemDataList[i].Icon.GetComponent<RectTransform>();
				rect.SetParent(m_list_direction, false);
				ItemDataList[i].Icon.gameObject.SetActive(true);
				ItemDataList[i].Icon.setInfo(this, i);
				yield return null;
			}
		}

		public void OnInventorySort3()
		{
			if (m_sort_coroutine != null) {
				this.StopCoroutine(m_sort_coroutine);
			}
			m_sort_coroutine = this.StartCoroutine(this.onInventorySort3());
		}

		/// <summary>
		/// Same flow as the other sorts, ordering both groups by stock count descending, ties by
		/// id.
		/// </summary>
		public IEnumerator onInventorySort3()
		{
			m_sort_kind = SortKind.NumDescending;

			CommonSE.PlayOK();

			int item_num = ItemDataList.Count;
			for (int i = 0; i < item_num; i++) {
				ItemDataList[i].Icon.gameObject.SetActive(false);
			}

			// 降順でソート
			ItemDataList.Sort((a, b) =>{
				GameConstParameter.ItemDataType ai = GameConstParameter.GetInstance().ItemData[a.Id];
				GameConstParameter.ItemDataType bi = GameConstParameter.GetInstance().ItemData[b.Id];

				bool isa_gem = (ai.Effect.Id == 2);
				bool isb_gem = (bi.Effect.Id == 2);

				if (isa_gem && isb_gem) {
					if (a.Num != b.Num) {
						return b.Num - a.Num;
					}
					return a.Id - b.Id;
				} else
				if (isa_gem && !isb_gem) {
					return -1;
				} else
				if (!isa_gem && isb_gem) {
					return 1;
				}
				else {
					if (a.Num != b.Num) {
						return b.Num - a.Num;
					}
					return a.Id - b.Id;
				}
			});

			for (int i = 0; i < item_num; i++) {
				RectTransform rect = ItemDataList[i].Icon.GetComponent<RectTransform>();
				rect.SetParent(m_list_direction, false);
				ItemDataList[i].Icon.gameObject.SetActive(true);
				ItemDataList[i].Icon.setInfo(this, i);
				yield return null;
			}
		}

		/// <summary>
		/// Reloads each entry's stock from user info, using 0 for items no longer owned, and
		/// unloads Use down to the new stock: with Use 4 and stock 2, onSubInventory runs twice,
		/// leaving Use at 2. These removals bypass the queue, and the last chosen sort is then
		/// rerun.
		/// </summary>
		public void OnRefresh()
		{
			Dictionary<int, GameParameter.UserInfoType.ItemType> userItems = GameParameter.GetInstance().UserInfo.Items;
			for (int i = 0; i < ItemDataList.Count; i++) {
				InventoryData itemData = ItemDataList[i];
				int num = userItems.ContainsKey(itemData.Id) ? userItems[itemData.Id].Num : 0;
				itemData.Num = num;
				if (0 < itemData.Use) {
					for (int j = itemData.Use; j > num; j--) {
						this.onSubInventory(i);
					}
				}
				itemData.Icon.OwnedCount = num - itemData.Use;
			}
			switch (m_sort_kind) {
				case SortKind.PointAscending:
					this.OnInventorySort1();
					break;
				case SortKind.PointDescending:
					this.OnInventorySort2();
					break;
				case SortKind.NumDescending:
					this.OnInventorySort3();
					break;
			}
		}

		#endregion
	}
}
