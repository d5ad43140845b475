/*
 * Shows the player's stock as a scrolling grid of icons, kept to one window at a time through a
 * static reference, and filtered first by content type (regular items or fragments) and then by
 * the selected tab. When the open animation ends, icons are built from the stock IDs while the
 * detail and collection child windows load in parallel coroutines. Clicking an icon raises
 * InventorySelected, which the detail window listens to, and opens that window. While a child
 * window is open, icon creation pauses; when it closes, refreshIcons compares the icons with owned
 * counts and adds or removes icons. m_display_type and the switcher's content type together decide
 * which icons are active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using System;

using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;

[RequireComponent(typeof(BaseWindow))]
public class MenuInventoryListWindow : MonoBehaviour {
	/// <summary>
	/// Carries the clicked icon ID; loadDetailWindow subscribes the detail window to it, so
	/// selections reach that window only once it has loaded.
	/// </summary>
	public class InventorySelectedEvent : UnityEvent<int> {}

	/// <summary>
	/// For INVENTORY, OnTabClicked casts the tab index straight to this enum, so the order must
	/// match the inventory tab order; fragment tabs are mapped by hand to All, Equipment and
	/// Blueprint.
	/// </summary>
	private enum TabType {
		All,
		Soul,
		Equipment,
		Blueprint,
		Supplies
	}

	private const string MENU_PREFAB_PATH = "Menu/Inventory/Prefabs/InventoryListWindow";
	private const string ICON_PREFAB_PATH = "Menu/Inventory/Prefabs/MenuInventoryListIcon";
	private const string COLLECTION_WINDOW_PREFAB_PATH = "Menu/Inventory/Prefabs/MenuInventoryCollectionWindow";
	private const string DETAIL_WINDOW_PREFAB_PATH = "Menu/Inventory/Prefabs/MenuInventoryDetailWindow";

	/// <summary>
	/// Current tab filter; isVisible reads it together with ContentType for every icon.
	/// </summary>
	private TabType m_display_type;
	private int m_select_icon_id;

	[SerializeField]
	private GameObject m_scroll_rect;
	[SerializeField]
	private GameObject m_scroll_content;
	[SerializeField]
	private GameObject m_scroll_bar;
	[SerializeField]
	private RadioButton m_inventory_tabs;
	[SerializeField]
	private RadioButton m_fragment_tabs;
	[SerializeField]
	private MenuInventoryListSwitcher m_switcher;

	private MenuInventoryCollectionWindow m_collection_window;
	private MenuInventoryDetailWindow m_detail_window;
	/// <summary>
	/// Every icon created by createIcons or refreshIcons; tab changes filter through it, and
	/// refreshIcons removes the icons it destroys.
	/// </summary>
	private List<MenuInventoryIconManager> m_icons;
	/// <summary>
	/// Set while a child window is open; enumInventoryID stalls on it, so createIcons adds no icons
	/// until the child closes.
	/// </summary>
	private bool m_is_child_window_opened;

	#region PROPATIES
	/// <summary>
	/// Reused by Instantiate and cleared by Destroy and OnDestroy, so at most one list window is
	/// tracked.
	/// </summary>
	private static MenuInventoryListWindow s_instance = null;

	public InventorySelectedEvent InventorySelected
	{ get; private set; }
	#endregion

	#region STATIC_METHOD
	/// <summary>
	/// Reuses a live window by bringing it to the front, and only rebuilds icons and closes the
	/// detail window when the requested content type differs. Otherwise it loads the prefab
	/// synchronously, parents it without keeping world position and sets the type. A new window
	/// builds no icons here; that waits for OnOpenEnd.
	/// </summary>
	public static MenuInventoryListWindow Instantiate(Arg arg)
	{
		if (s_instance != null)
		{
			s_instance.transform.SetAsLastSibling ();
			var switcher = s_instance.GetComponent<MenuInventoryListSwitcher> ();
			if (switcher.Type != arg.Type)
			{
				switcher.Type = arg.Type;
				s_instance.StartCoroutine (s_instance.createIcons ());
				s_instance.StartCoroutine (s_instance.closeDetailWindow ());
			}
			return s_instance;
		}

		const string prefab_path = MENU_PREFAB_PATH;
		var instance = Instantiate(Resources.Load(prefab_path)) as GameObject;
		instance.GetComponent<RectTransform> ().SetParent (arg.Parent, false);
		var script = instance.GetComponent<MenuInventoryListWindow> ();
		instance.GetComponent<MenuInventoryListSwitcher> ().Type = arg.Type;
		s_instance = script;
		return script;
	}

	public static void Destroy()
	{
		if (s_instance != null)
		{
			UnityEngine.Object.Destroy (s_instance.gameObject);
			s_instance = null;
		}
	}

	/// <summary>
	/// Fluent builder, used as new Arg().SetParent(parent).SetType(type) before calling
	/// Instantiate.
	/// </summary>
	[Serializable]
	public class Arg
	{
		[SerializeField]
		private RectTransform m_parent;
		private MenuInventoryListSwitcher.ContentType m_type;

		public RectTransform Parent
		{
			get { return m_parent; }
			private set { m_parent = value; }
		}

		public MenuInventoryListSwitcher.ContentType Type
		{
			get { return m_type; }
			private set { m_type = value; }
		}

		public Arg SetParent(RectTransform parent)
		{
			Parent = parent;
			return this;
		}

		public Arg SetType(MenuInventoryListSwitcher.ContentType type)
		{
			Type = type;
			return this;
		}
	}
	#endregion

	#region MONO_BEHAVIOUR_METHODS
	private MenuInventoryListSwitcher.ContentType ContentType
	{
		get { return m_switcher.Type; }
	}

	private void Awake()
	{
		var gCP = GameConstParameter.GetInstance ();
		InventorySelected = new InventorySelectedEvent();
		m_icons = new List<MenuInventoryIconManager>();
		m_display_type = TabType.All;
	}

	private void Start()
	{
		m_inventory_tabs.OnSelectedChanged.AddListener (OnTabClicked);
		m_fragment_tabs.OnSelectedChanged.AddListener (OnTabClicked);
	}

	/// <summary>
	/// Shows the scrollbar only while vertical scroll speed is at least 0.1. For example, a
	/// velocity.y of -0.05 hides it, and -0.3 shows it.
	/// </summary>
	private void Update()
	{
		const double velocity_threshold = 0.1;
		var velocity = m_scroll_rect.GetComponent<ScrollRect> ().velocity;
		var is_scrolling = (velocity_threshold <= Mathf.Abs (velocity.y));
		m_scroll_bar.GetComponent<Animator>().SetBool("Visible", is_scrolling);
	}

	private void OnDestroy()
	{
		s_instance = null;
	}
	#endregion

	#region ENUM_METHODS
	/// <summary>
	/// Yields the stock IDs that match the content type, keeping fragments only in FRAGMENT mode
	/// and excluding them in INVENTORY mode. While a child window is open it yields -1 on each
	/// step, so the consumer can wait a frame without losing its place in the enumeration.
	/// </summary>
	private IEnumerable<int> enumInventoryID()
	{
		var enumrator = MenuInventoryDataUtility.EnumerateStockItemIds ();
		foreach (var id in enumrator)
		{
			while (m_is_child_window_opened)
			{
				yield return -1;
			}
			var is_fragment = MenuInventoryDataUtility.GetInventoryType (id) == MenuInventoryDataUtility.ItemType.Fragment;
			if (ContentType == MenuInventoryListSwitcher.ContentType.INVENTORY
				&& is_fragment)
				continue;
			if (ContentType == MenuInventoryListSwitcher.ContentType.FRAGMENT
				&& !is_fragment)
				continue;
			yield return id;
		}
	}
	#endregion

	#region STATIC_METHODS
	/// <summary>
	/// In INVENTORY mode, All shows every non-fragment and each other tab matches the item type. In
	/// FRAGMENT mode, non-fragments are never visible, and only All, Equipment and Blueprint can
	/// show anything, matched on the fragment type, so the Soul or Supplies tab gives false.
	/// </summary>
	private static bool isVisible(int inventory_id, TabType tab_type, MenuInventoryListSwitcher.ContentType content_type)
	{
		var type = MenuInventoryDataUtility.GetInventoryType (inventory_id);
		var f_type = MenuInventoryDataUtility.GetFragmentType (inventory_id);

		switch (content_type) {
		case MenuInventoryListSwitcher.ContentType.INVENTORY:
			switch (tab_type) {
			case TabType.All:
				return type != MenuInventoryDataUtility.ItemType.Fragment; // Fragment以外
			case TabType.Blueprint:
				return type == MenuInventoryDataUtility.ItemType.Blueprint;
			case TabType.Equipment:
				return type == MenuInventoryDataUtility.ItemType.Equipment;
			case TabType.Soul:
				return type == MenuInventoryDataUtility.ItemType.Soul;
			case TabType.Supplies:
				return type == MenuInventoryDataUtility.ItemType.Supplies;
			default:
				return false;
			}
		case MenuInventoryListSwitcher.ContentType.FRAGMENT:
			if (type != MenuInventoryDataUtility.ItemType.Fragment) // Fragmentのみ
				return false;
			switch (tab_type)
			{
			case TabType.All:
				return true;
			case TabType.Equipment:
				return f_type == MenuInventoryDataUtility.FragmentType.Equipment;
			case TabType.Blueprint:
				return f_type == MenuInventoryDataUtility.FragmentType.Blueprint;
			default:
				return false;
			}
		}

		return false;
	}
	#endregion

	#region IEnumerator_METHODS
	/// <summary>
	/// Written as an IEnumerable so that loadItems can drive it inline with foreach. It loads once,
	/// parents the window under this one, routes its close to onChildClosed and leaves it inactive
	/// until openCollectionWindow.
	/// </summary>
	IEnumerable loadCollectionWindow()
	{
		if (m_collection_window != null) {
			yield break;
		}

		const string prefab_path = COLLECTION_WINDOW_PREFAB_PATH;
		var load_req = Resources.LoadAsync<GameObject> (prefab_path);
		while (!load_req.isDone) {
			yield return null;
		}

		var child = Instantiate (load_req.asset) as GameObject;
		child.GetComponent<RectTransform>().SetParent(gameObject.GetComponent<RectTransform>(), false);
		m_collection_window = child.GetComponent<MenuInventoryCollectionWindow>();
		m_collection_window.ClosedEvent.AddListener (onChildClosed);
		m_collection_window.gameObject.SetActive (false);

		yield break;
	}

	/// <summary>
	/// Parents the detail window under the direct child named DirectionBase, wires its opened and
	/// closed events to the child-window flag and subscribes it to InventorySelected.
	/// </summary>
	IEnumerable loadDetailWindow()
	{
		if (m_detail_window != null) {
			yield break;
		}

		const string prefab_path = DETAIL_WINDOW_PREFAB_PATH;
		var load_req = Resources.LoadAsync<GameObject> (prefab_path);
		while (!load_req.isDone) {
			yield return null;
		}

		var child = Instantiate (load_req.asset) as GameObject;
		foreach (RectTransform canvas in gameObject.GetComponent<RectTransform>()) {
			if (canvas.gameObject.name == "DirectionBase") {
				child.GetComponent<RectTransform>().SetParent(canvas, false);
			}
		}
		m_detail_window = child.GetComponent<MenuInventoryDetailWindow>();
		m_detail_window.gameObject.SetActive (false);
		m_detail_window.ChildOpenedEvent.AddListener (onChildOpened);
		m_detail_window.ChildClosendEvent.AddListener (onChildClosed);
		InventorySelected.AddListener (m_detail_window.OnSelectedInventory);

		yield break;
	}

	/// <summary>
	/// Waits frame by frame until loading has assigned the window, so a click made before loading
	/// finishes is deferred rather than dropped. The child-open flag is set here because no opened
	/// event is wired for this window.
	/// </summary>
	IEnumerator openCollectionWindow()
	{
		while (m_collection_window == null) {
			yield return null;
		}

		m_collection_window.gameObject.SetActive (true);
		m_collection_window.Open ();
		m_is_child_window_opened = true;
	}

	/// <summary>
	/// The content type is passed before Open so the detail window matches the list mode.
	/// </summary>
	IEnumerator openDetailWindow()
	{
		while (m_detail_window == null) {
			yield return null;
		}

		m_detail_window.gameObject.SetActive (true);
		m_detail_window.Type = ContentType;
		m_detail_window.Open ();
	}

	IEnumerator closeDetailWindow()
	{
		while (m_detail_window == null) {
			yield return null;
		}

		m_detail_window.Close ();
	}

	/// <summary>
	/// Loads the detail window first and then the collection window, one after the other.
	/// </summary>
	IEnumerator loadItems()
	{
		foreach (var dummy in loadDetailWindow ()) {
			yield return dummy;
		}

		foreach (var dummy in loadCollectionWindow ()) {
			yield return dummy;
		}
	}

	/// <summary>
	/// Loads the icon prefab, then clears m_icons and destroys every existing scroll child before
	/// rebuilding. Each -1 from enumInventoryID costs one frame. New icons are active only if
	/// isVisible passes, and UpdateIcons afterwards enables their instantiation.
	/// </summary>
	IEnumerator createIcons()
	{
		const string prefab_path = ICON_PREFAB_PATH;
		var load_req = Resources.LoadAsync (prefab_path);
		while (!load_req.isDone) {
			yield return null;
		}

		m_icons.Clear ();
		foreach (Transform child in m_scroll_content.GetComponent<Transform>()) {
			UnityEngine.Object.Destroy (child.gameObject);
		}
		var icon_src = load_req.asset;

		var enumrator = enumInventoryID ();
		foreach (var id in enumrator) {
			if (id < 0) {
				yield return null;
				continue;
			}

			var obj = Instantiate (icon_src) as GameObject;
			var icon = obj.GetComponent<MenuInventoryIconManager> ();
			icon.IconId = id;
			m_icons.Add (icon);
			icon.PointerDown.AddListener (OnIconClicked);
			obj.GetComponent<Transform> ().SetParent (m_scroll_content.GetComponent<Transform> (), false);
			icon.gameObject.SetActive (isVisible (id, m_display_type, ContentType));
		}

		StartCoroutine (UpdateIcons ());
	}

	/// <summary>
	/// Compares the icons with owned counts. existence starts as every stock ID for the content
	/// type, and each existing icon either gets its new count or is destroyed when the count is
	/// zero, then leaves existence. The IDs still in existence get new icons, one per frame. For
	/// example, with stock IDs {3,5,8}, icons for 3 and 5, and 5 now owned 0 times, icon 5 is
	/// destroyed and icon 8 is added.
	/// </summary>
	private IEnumerator refreshIcons()
	{
		var owneredList = GameParameter.GetInstance ().UserInfo.Items;

		var children = new List<Transform> ();
		foreach (Transform child in m_scroll_content.GetComponent<Transform>()) {
			children.Add (child);
		}

		var existence = new Dictionary<int, bool> ();
		var enumrator = MenuInventoryDataUtility.EnumerateStockItemIds ();
		foreach (var id in enumrator)
		{
			var is_fragment = MenuInventoryDataUtility.GetInventoryType (id) == MenuInventoryDataUtility.ItemType.Fragment;
			if (ContentType == MenuInventoryListSwitcher.ContentType.INVENTORY
				&& is_fragment)
				continue;
			if (ContentType == MenuInventoryListSwitcher.ContentType.FRAGMENT
				&& !is_fragment)
				continue;
			existence.Add (id, true);
		}

		// Remove
		foreach (var child in children) {
			var icon = child.gameObject.GetComponent<MenuInventoryIconManager> ();
			var id = icon.IconId;

			// An ID missing from the owned list counts as zero.
			var count = owneredList.ContainsKey (id) ? owneredList [id].Num : 0;
			if (0 < count) {
				icon.OwnedCount = count;
			} else {
				Destroy (icon.gameObject);
				m_icons.Remove (icon);
			}

			existence.Remove (id);
		}

		// Add
		if (existence.Count <= 0) {
			yield break;
		}
		const string prefab_path = ICON_PREFAB_PATH;
		var load_req = Resources.LoadAsync (prefab_path);
		while (!load_req.isDone) {
			yield return null;
		}

		var icon_src = load_req.asset;
		foreach (var new_pair in existence) {
			var new_id = new_pair.Key;
			if (new_id < 0) {
				yield return null;
				continue;
			}
			var obj = Instantiate (icon_src) as GameObject;
			var icon = obj.GetComponent<MenuInventoryIconManager> ();
			icon.IconId = new_id;
			m_icons.Add (icon);
			icon.PointerDown.AddListener (OnIconClicked);
			obj.GetComponent<Transform> ().SetParent (m_scroll_content.GetComponent<Transform> (), false);
			var is_visible = isVisible (new_id, m_display_type, ContentType);
			var id = icon.IconId;
			icon.gameObject.SetActive (is_visible);
			// New icons get instantiation enabled here directly, because no UpdateIcons pass runs
			// for them.
			icon.EnableIconInstantiate = true;
			yield return null;
		}

		m_detail_window.Refresh();
	}

	private void onChildOpened()
	{
		m_is_child_window_opened = true;
	}

	/// <summary>
	/// After a child window closes (a sale, a use, a craft), the list and the detail show the new
	/// stock, and the detail window is closed too if the shown item's stock has dropped to zero or below.
	/// </summary>
	private void onChildClosed()
	{
		m_is_child_window_opened = false;
		// refreshIcons runs as a coroutine, so icon changes appear over later frames, while the
		// stock check below reads current data at once.
		OnRefresh();

		var count = MenuInventoryDataUtility.GetStockCount (m_detail_window.Id);
		if (count <= 0)
			m_detail_window.Close ();
	}

	/// <summary>
	/// Iterates over a copy because refreshIcons may change m_icons meanwhile. It waits one frame
	/// after each visible icon, so visible icons spread across frames while hidden ones are enabled
	/// without waiting.
	/// </summary>
	private IEnumerator UpdateIcons()
	{
		var icons = new List<MenuInventoryIconManager> (m_icons);
		foreach (var icon in icons)
		{
			icon.EnableIconInstantiate = true;
			if (isVisible(icon.IconId, m_display_type, ContentType))
			{
				yield return null;
			}
		}
	}
	#endregion

	#region UI_EVENTS
	public void OnTabClicked(int index)
	{
		StartCoroutine (closeDetailWindow ());

		// Divide has already attracted to the TabType, and depended on index number.
		switch (ContentType) {
		case MenuInventoryListSwitcher.ContentType.INVENTORY:
			m_display_type = (TabType)index;
			break;
		case MenuInventoryListSwitcher.ContentType.FRAGMENT:
			switch (index)
			{
			case 0:
				m_display_type = TabType.All;
				break;
			case 1:
				m_display_type = TabType.Equipment;
				break;
			case 2:
				m_display_type = TabType.Blueprint;
				break;
			default:
				break;
			}
			break;
		};

		foreach (var icon in m_icons) {
			icon.gameObject.SetActive (isVisible (icon.IconId, m_display_type, ContentType));
		}

		// 全アイコンの復元を止めて、表示されているものだけ復元
		foreach (var icon in m_icons) {
			icon.EnableIconInstantiate = false;
		}
		// 1.0 is the top of the scroll view, so the newly filtered list starts at its first icon.
		m_scroll_rect.GetComponent<ScrollRect> ().verticalNormalizedPosition = 1.0f;
		StartCoroutine (UpdateIcons ());
	}

	public void OnCollectionClicked()
	{
		CommonSE.PlaySelect ();
		StartCoroutine (openCollectionWindow ());
	}

	public void OnIconClicked(int icon_id)
	{
		CommonSE.PlaySelect ();
		m_select_icon_id = icon_id;
		InventorySelected.Invoke (m_select_icon_id);
		StartCoroutine (openDetailWindow ());
	}

	/// <summary>
	/// Icon creation and child-window loading run as separate coroutines in parallel.
	/// </summary>
	public void OnOpenEnd()
	{
		StartCoroutine (createIcons ());
		StartCoroutine (loadItems ());
	}

	public void OnClose()
	{
		// Stops pending loads and icon creation before BaseWindow starts closing.
		StopAllCoroutines();
		CommonSE.PlayCancel ();

		var instance = GetComponent<BaseWindow> ();
		instance.OnClose ();
	}

	public void OnCloseEnd()
	{
		Destroy (this);
	}

	/// <summary>
	/// m_detail_window is dereferenced directly, so this must only run after loadDetailWindow has
	/// finished.
	/// </summary>
	public void OnRefresh()
	{
		StartCoroutine(refreshIcons());
		m_detail_window.Refresh ();
	}
	#endregion
}
