/*
 * Drives an equipment collection screen that shows eight item icons per page, four on a left page
 * and four on a right page, filtered by a stat category. Start wires the category radio button and
 * runs loadItems, which builds the icons and selects ALL. Setting CurrentCategory resets PageIndex
 * to 0, and setting PageIndex redraws the icons and the page counter, so every category or page
 * change passes through these two setters. Item lists are rebuilt from GameConstParameter.ItemData
 * on each query: equipment only, not invisible, matching the category, sorted by EquipableLv. The
 * detail window is loaded after the open animation ends unless one already exists, and it is
 * reused whenever an unlocked icon is clicked.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Menu.Home;

// アイテムコレクション画面の制御

public class MenuInventoryCollectionWindow : MonoBehaviour
{
	/// <summary>閉じられた時に呼ばれるイベント</summary>
	public class OnClosedEvent : UnityEvent
	{
	}
	/// <summary>
	/// Invoked by OnCloseEnd just before the window deactivates itself; it is created in the
	/// private constructor, so listeners can be added at any time.
	/// </summary>
	public OnClosedEvent ClosedEvent { get; private set; }

	/// <summary>
	/// Must equal the number of icons loadItems creates (4 + 4), since refreshIcons indexes m_icons
	/// from 0 up to this value minus one and the page math divides by it.
	/// </summary>
	const int ICON_COUNT_PER_PAGE = 8;							// 1ページあたりの表示数

	[SerializeField]
	Text m_category_text;		// カテゴリテキスト

	[SerializeField]
	Text m_nombre_text;			// ページ数

	[SerializeField]
	GameObject m_prev_button;	// 前のページへボタン
	[SerializeField]
	GameObject m_next_button;	// 次のページへボタン

	/// <summary>
	/// Filled by loadItems: indices 0 to 3 sit on the left page and 4 to 7 on the right; it stays
	/// null until Start's coroutine runs.
	/// </summary>
	MenuInventoryCollectionWindowIcon[] m_icons;

	[SerializeField]
	RectTransform m_left_page;	// 左ページレイアウトグループ
	[SerializeField]
	RectTransform m_right_page;	// 右ページレイアウトグループ

	[SerializeField]
	Animator m_category_window;		// カテゴリ一覧ウィンドウ

	[SerializeField]
	GameObject m_list_item_prefab;
	[SerializeField]
	RadioButton m_category_radio_button;

	/// <summary>
	/// Set true when the category list or the detail window opens, and false when the category list
	/// closes or the detail window reports its end through onEndDisplayWindow.
	/// </summary>
	bool m_is_child_window_opened;

	/// <summary>
	/// Values are cast to and from the radio button's index, so the member order must match the
	/// order of the buttons in m_category_radio_button.
	/// </summary>
	private enum Category
	{
		ALL = 0,
		POWER,
		PSYCHOKINESIS,
		SPEED,
		HP,
		PHYSICAL_ATTACK,
		DEFENSE,
		PK_ATTACK,
		PK_RESIST,
		PHYSICAL_CRITICAL,
		PK_CRITICAL,
		RECEVORY,
		COSMO,
	};

	Category m_current_category;

	Category CurrentCategory
	{
		get { return m_current_category; }
		set
		{
			m_current_category = value;
			// Resetting to the first page also redraws the icons and the counter through the
			// PageIndex setter, so a new category never keeps a page index beyond its own page
			// count.
			PageIndex = 0;
			m_category_text.text = LocalizeTable.GetText(getCategoryTextId(value));
		}
	}

	int m_page_number;

	int PageIndex
	{
		get { return m_page_number; }
		set
		{
			// Every assignment, including ++ and --, redraws; the setter does not clamp, so
			// callers check the bounds first, as the page buttons do.
			m_page_number = value;
			refreshIcons();
			refreshNombre();
		}
	}

	const string DISPLAY_WINDOW_PREFAB_PATH = "Menu/Inventory/Prefabs/MenuInventoryDisplayWindow";
	MenuInventoryDisplayWindow m_display_window;

	#region ボタン処理

	/// <summary>「<」ボタンが押されたイベント</summary>
	public void OnPrevPageClicked()
	{
		if (PageIndex != 0)
		{
			CommonSE.PlaySelect();
			PageIndex--;
		}
	}

	/// <summary>「>」ボタンが押されたイベント</summary>
	public void OnNextPageClicked()
	{
		// Example: 17 items give 3 pages, so moving on from index 1 is allowed (2 < 3) but moving
		// on from index 2 is not.
		if ((PageIndex + 1) < getPageCount(CurrentCategory))
		{
			CommonSE.PlaySelect();
			PageIndex++;
		}
	}

	/// <summary>「戻る」ボタンが押されたイベント</summary>
	public void OnBackClicked()
	{
		CommonSE.PlayCancel();
		Close();
	}

	#endregion

	#region 汎用関数
	/// <summary>開く</summary>
	public void Open()
	{
		var animator = GetComponent<Animator>();
		// Clearing the opposite trigger keeps a still-set Exit from playing right after Enter when
		// an open follows a close quickly.
		animator.ResetTrigger("Exit");
		animator.SetTrigger("Enter");
		animator.SetBool("Covered", true);
	}

	/// <summary>閉める</summary>
	public void Close()
	{
		var animator = GetComponent<Animator>();
		animator.ResetTrigger("Enter");
		animator.SetTrigger("Exit");
		animator.SetBool("Covered", false);
	}
	#endregion

	#region 窓用のハンドラ

	/// <summary>カテゴリウィンドウの表示</summary>
	public void OnCategorySwitch()
	{
		CommonSE.PlaySelect();
		m_category_window.SetTrigger("Enter");
		// Syncs the radio button to the current category using the same enum-to-index mapping as
		// OnRadioButtonSeleceted.
		m_category_radio_button.Selected = (int)CurrentCategory;
		m_is_child_window_opened = true;
	}

	/// <summary>カテゴリウィンドウの非表示</summary>
	public void OnCategoryClose()
	{
		CommonSE.PlayCancel();
		m_category_window.SetTrigger("Exit");
		m_is_child_window_opened = false;
	}

	/// <summary>オープン時の挙動終了時に呼ばれるイベント</summary>
	public void OnOpenEnd()
	{
		var home_hide_request = GetComponent<MenuHomeHideRequest>();
		// Hides the home menu while this window is shown; OnCloseEnd sets it back to false.
		home_hide_request.HideStatus = true;

		// Preloading here lets openDisplayWindow find the window ready by the time of the first
		// click.
		StartCoroutine(this.loadDisplayWindow());
	}
	/// <summary>クローズ時の挙動終了時に呼ばれるイベント</summary>
	public void OnCloseEnd()
	{
		var home_hide_request = GetComponent<MenuHomeHideRequest>();
		home_hide_request.HideStatus = false;

		// 閉じられた時に呼ぶ
		ClosedEvent.Invoke();
		// Deactivating last means ClosedEvent listeners still see this object active.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// ラジオボタンが押された時に呼ばれるイベント
	/// </summary>
	public void OnRadioButtonSeleceted(int index)
	{
		CurrentCategory = (Category)index;
		m_category_window.SetTrigger("Exit");
		m_is_child_window_opened = false;
	}

	/// <summary>表示するアイコンを選択したときに呼ばれるイベント</summary>
	public void OnIconClicked(int id)
	{
		var gameConstParameter = GameParameter.GetInstance();
		// The effective level is the team level capped by UserLevelCap; for example, level 50 with
		// a cap of 40 gives 40, so an item that needs 45 stays locked.
		int now_level = Math.Min(gameConstParameter.UserInfo.TeamLevel, gameConstParameter.UserLevelCap);

		// An id of 0 comes from a locked icon, whose IconId getter returns 0, or from getItemId
		// finding no item.
		if (id == 0)
		{
			CommonSE.PlayError();
			return;
		}

		int level = MenuInventoryDataUtility.GetRequiredLevel(id);

		if (now_level < level)
		{
			CommonSE.PlayError();
			return;
		}

		CommonSE.PlaySelect();
		// The coroutine waits until loadDisplayWindow has assigned m_display_window, so clicks
		// made soon after opening still reach the window.
		StartCoroutine(this.openDisplayWindow(id));

		m_is_child_window_opened = true;
	}

	/// <summary>初期化</summary>
	IEnumerator loadItems()
	{
		m_icons = new MenuInventoryCollectionWindowIcon[8];

		for (int i = 0; i < 4; i++)
		{
			var obj = ((GameObject)Instantiate(m_list_item_prefab));
			obj.GetComponent<RectTransform>().SetParent(m_left_page, false);
			var icon = obj.GetComponent<MenuInventoryCollectionWindowIcon>();
			// Each icon reports its id to OnIconClicked, which applies the zero check and the
			// level check.
			icon.OnSelected.AddListener(OnIconClicked);
			m_icons[i] = icon;
		}

		for (int i = 0; i < 4; i++)
		{
			var obj = ((GameObject)Instantiate(m_list_item_prefab));
			obj.GetComponent<RectTransform>().SetParent(m_right_page, false);
			var icon = obj.GetComponent<MenuInventoryCollectionWindowIcon>();
			icon.OnSelected.AddListener(OnIconClicked);
			m_icons[i + 4] = icon;
		}

		// Must come after the icons exist, because this setter redraws through refreshIcons, which
		// indexes m_icons.
		CurrentCategory = Category.ALL;

		refreshIcons();
		refreshNombre();

		yield break;
	}

	/// <summary>表示ウィンドウが終了したときのイベント</summary>
	void onEndDisplayWindow()
	{
		m_is_child_window_opened = false;
	}

	/// <summary>表示用ウィンドウの読み込み</summary>
	IEnumerator loadDisplayWindow()
	{
		// Returns early when a window already exists, so reopening this screen reuses the same
		// instance.
		if (m_display_window != null) yield break;

		var load_req = Resources.LoadAsync(DISPLAY_WINDOW_PREFAB_PATH);

		while (!load_req.isDone) yield return null;

		var display_obj = (GameObject)Instantiate(load_req.asset);
		// Parented under this window with worldPositionStays false, so it keeps its prefab layout
		// inside this RectTransform.
		display_obj.GetComponent<RectTransform>().SetParent(gameObject.GetComponent<RectTransform>(), false);
		m_display_window = display_obj.GetComponent<MenuInventoryDisplayWindow>();

		yield break;
	}

	/// <summary>表示用オブジェクトを起動</summary>
	IEnumerator openDisplayWindow(int id)
	{
		while (m_display_window == null) yield return null;

		m_display_window.IconId = id;
		m_display_window.Type = MenuInventoryDisplayWindowSwitcher.ContentType.InventoryCreate;
		m_display_window.Open();
		// Clearing first keeps onEndDisplayWindow registered only once, even though the same
		// window is reopened on every click.
		m_display_window.EndEvent.RemoveAllListeners();
		m_display_window.EndEvent.AddListener(onEndDisplayWindow);

		yield break;
	}

	/// <summary>指定したインデックスに該当するアイテムのIDを返す</summary>
	int getItemId(Category category, int item_index)
	{
		var gameConstParameter = GameConstParameter.GetInstance();
		if (gameConstParameter == null) return 0;

		var item_data_dic = gameConstParameter.ItemData;
		if (item_data_dic == null) return 0;

		// Filters, then sorts ascending by EquipableLv, then walks the list to the item_index-th
		// key; the whole list is rebuilt on every call.
		var filtered_item_data_dic = item_data_dic
			.Where(x => x.Value.Type == (int)GameConstParameter.InventoryType.EQUIP)
			.Where(x => x.Value.ShowFlg != (int)GameConstParameter.VisibleFlg.INVISIBLE)
			.Where(x => IsCategoryMatched(x.Value, category)).ToList();
		filtered_item_data_dic.Sort((x, y) =>
		{
			return x.Value.EquipableLv - y.Value.EquipableLv;
		});

		foreach (var pair in filtered_item_data_dic.Select((value, index) => new { value, index }))
		{
			if (pair.index == item_index) return pair.value.Key;
		}

		// Returned when item_index lies past the end of the filtered list; OnIconClicked treats 0
		// as an error.
		return 0;
	}

	/// <summary>指定したカテゴリでフィルターしたアイテムの数を取得する</summary>
	int getItemCount(Category category)
	{
		var gameConstParameter = GameConstParameter.GetInstance();
		if (gameConstParameter == null) return 0;

		var item_data_dic = gameConstParameter.ItemData;
		if (item_data_dic == null) return 0;

		// Must use the same three filters as getItemId, or refreshIcons would show or hide the
		// wrong slots.
		return item_data_dic
			.Where(x => x.Value.Type == (int)GameConstParameter.InventoryType.EQUIP)
			.Where(x => x.Value.ShowFlg != (int)GameConstParameter.VisibleFlg.INVISIBLE)
			.Where(x => IsCategoryMatched(x.Value, category)).Count();
	}

	/// <summary>アイテムの値が指定したカテゴリに該当するか判定する</summary>
	private static bool IsCategoryMatched(GameConstParameter.ItemDataType item_data, Category category)
	{
		switch (category)
		{
			case Category.ALL:				return true;
			// An item matches when the stat is above zero, so zero and negative values are excluded.
			case Category.POWER:			return (0 < item_data.Power);
			case Category.PSYCHOKINESIS:	return (0 < item_data.Intellect);
			case Category.SPEED:			return (0 < item_data.Speed);
			case Category.HP:				return (0 < item_data.Bases[(int)MenuParameter.BaseStatus.HP]);
			case Category.PHYSICAL_ATTACK:	return (0 < item_data.Bases[(int)MenuParameter.BaseStatus.PA]);
			case Category.DEFENSE:			return (0 < item_data.Bases[(int)MenuParameter.BaseStatus.DF]);
			case Category.PK_ATTACK:		return (0 < item_data.Bases[(int)MenuParameter.BaseStatus.PK]);
			case Category.PK_RESIST:		return (0 < item_data.Bases[(int)MenuParameter.BaseStatus.PD]);
			case Category.PHYSICAL_CRITICAL:return (0 < item_data.Bases[(int)MenuParameter.BaseStatus.CT]);
			case Category.PK_CRITICAL:		return (0 < item_data.Options[(int)MenuParameter.Factor.CRIHIT]);
			case Category.RECEVORY:			return (0 < item_data.Options[(int)MenuParameter.Factor.TP_VICTORY]);
			case Category.COSMO:			return (0 < item_data.Options[(int)MenuParameter.Factor.TP_DAMAGED]);
			default:						return false;
		}
	}

	/// <summary>カテゴリに該当する文言IDを取得する</summary>
	string getCategoryTextId(Category category)
	{
		switch (category)
		{
			case Category.ALL:					return "INVENTORY_COLLECTION_TAB_ALL";
			case Category.POWER:				return "INVENTORY_COLLECTION_TAB_POWER";
			case Category.PSYCHOKINESIS:		return "INVENTORY_COLLECTION_TAB_PSYCHOKINESIS";
			case Category.SPEED:				return "INVENTORY_COLLECTION_TAB_SPEED";
			case Category.HP:					return "INVENTORY_COLLECTION_TAB_HP";
			case Category.PHYSICAL_ATTACK:		return "INVENTORY_COLLECTION_TAB_PHYSICAL_ATTACK";
			case Category.DEFENSE:				return "INVENTORY_COLLECTION_TAB_DEFENSE";
			case Category.PK_ATTACK:			return "INVENTORY_COLLECTION_TAB_PK_ATTACK";
			case Category.PK_RESIST:			return "INVENTORY_COLLECTION_TAB_PK_RESIST";
			case Category.PHYSICAL_CRITICAL:	return "INVENTORY_COLLECTION_TAB_PHYSICAL_CRITICAL";
			case Category.PK_CRITICAL:			return "INVENTORY_COLLECTION_TAB_PK_CRITICAL";
			case Category.RECEVORY:				return "INVENTORY_COLLECTION_TAB_RECOVERY";
			case Category.COSMO:				return "INVENTORY_COLLECTION_TAB_COSMO";
			default:							return string.Empty;
		}
	}

	/// <summary> カテゴリに該当するアイテム数から、ページ数を取得する</summary>
	private int getPageCount(Category category)
	{
		var item_num = getItemCount(category);

		int remain = 0;
		// Example: 17 items give ret 2 and remain 1, so 3 pages; 16 items give exactly 2; 0 items
		// give 0.
		int ret = Math.DivRem(item_num, ICON_COUNT_PER_PAGE, out remain);

		// 余りが出た場合はページを追加
		return ret + ((remain != 0) ? 1 : 0);
	}

	/// <summary>
	/// ページインデックスと、アイコンのインデックスからアイテムのインデックスを取得する
	/// </summary>
	int getItemIndex(int current_page, int icon_index)
	{
		// Example: page 2, icon 3 gives item index 2 * 8 + 3 = 19.
		return (current_page * ICON_COUNT_PER_PAGE) + icon_index;
	}

	/// <summary>アイコンを更新する</summary>
	void refreshIcons()
	{
		// Counted once per refresh; slots whose item index reaches this count are hidden, so the
		// last page can show fewer than eight icons.
		var num = getItemCount(CurrentCategory);

		for (int i = 0; i < ICON_COUNT_PER_PAGE; i++)
		{
			var item_index = getItemIndex(PageIndex, i);

			if (item_index < num)
			{
				// Each getItemId call filters and sorts the item data again, so filling a full
				// page repeats that work eight times.
				m_icons[i].IconId = getItemId(CurrentCategory, item_index);
				m_icons[i].gameObject.SetActive(true);
			}
			else
			{
				m_icons[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>ページ数を表示を更新する</summary>
	void refreshNombre()
	{
		var page_num = getPageCount(CurrentCategory);

		// The counter is one-based; with no items page_num is 0, so it reads 1/0 and both arrows
		// are hidden.
		m_nombre_text.text = (PageIndex + 1).ToString() + "/" + page_num.ToString();
		m_prev_button.SetActive(0 < PageIndex);
		m_next_button.SetActive((PageIndex + 1) < page_num);
	}

	#endregion

	#region Unity組み込み関数

	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
		// Registered before loadItems runs, so category picks are routed to
		// OnRadioButtonSeleceted.
		m_category_radio_button.OnSelectedChanged.AddListener(OnRadioButtonSeleceted);
		StartCoroutine(this.loadItems());
	}

	// Update is called once per frame
	void Update()
	{
	}

	private MenuInventoryCollectionWindow()
	{
		// Creating the event at construction makes ClosedEvent available to other code as soon as
		// the component exists, before Start runs.
		ClosedEvent = ClosedEvent ?? new OnClosedEvent();
	}

	#endregion
}
