/*
 * Shows the details of one selected inventory item and routes its buttons to child windows or to
 * an immediate item use. OnSelectedInventory fills the icon, name, count, status lines, price and
 * button states for an id. Refresh repeats this for the id the icon holds. OnOpenEnd loads five
 * child window prefabs one after another, parents them under the resident front UI object and
 * hides them. Each open coroutine waits for its window, passes it the stored id, opens it and
 * raises ChildOpenedEvent. Every loaded child calls back into onChildClosed, which hides all
 * children and raises ChildClosendEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.Miscellaneous;

/**
 * @brief 所持アイテム一覧のアイテムの詳細画面
 */
[RequireComponent(typeof(Animator))]
public class MenuInventoryDetailWindow : MonoBehaviour
{
	/// <summary>
	/// Decides what the Info button does in OnInfoClicked: INVENTORY branches on the item's kind,
	/// FRAGMENT opens the create window, and any other value does nothing.
	/// </summary>
	public MenuInventoryListSwitcher.ContentType Type
	{
		set{ m_content_type = value; }
		get{ return m_content_type; }
	}

	/// <summary>
	/// Read from the icon, not from m_inventory_id; OnSelectedInventory writes the same id to both,
	/// so they agree once an item has been selected.
	/// </summary>
	public int Id{ get{ return m_icon.IconId; } }

	// 子ウィンドウを開いたときに発生するイベント
	public OnChildOpenedEvent ChildOpenedEvent{ get; private set; }

	// 子ウィンドウが閉じきったときに発生するイベント
	public OnChildClosedEvent ChildClosendEvent{ get; private set; }

	/// <summary>
	/// Unity runs this constructor when it creates the component, so both events exist before
	/// callers add listeners; ?? creates an event only while the property is still null.
	/// </summary>
	private MenuInventoryDetailWindow()
	{
		ChildOpenedEvent = ChildOpenedEvent ?? new OnChildOpenedEvent();
		ChildClosendEvent = ChildClosendEvent ?? new OnChildClosedEvent();
	}

	public class OnChildOpenedEvent : UnityEngine.Events.UnityEvent{}
	public class OnChildClosedEvent : UnityEngine.Events.UnityEvent{}

	/// <summary>
	/// Resources paths loaded asynchronously by the load methods, one prefab per child window
	/// field.
	/// </summary>
	private const string INFO_WINDOW_PREFAB_PATH = "Menu/Inventory/Prefabs/MenuInventoryInfoWindow";
	private const string DROP_WINDOW_PREFAB_PATH = "Menu/Inventory/Prefabs/MenuInventoryCosmoFragmentWindow";
	private const string SELL_WINDOW_PREFAB_PATH = "Menu/Inventory/Prefabs/MenuInventorySellWindow";
	private const string USE_WINDOW_PREFAB_PATH = "Menu/Inventory/Prefabs/MenuInventoryUseItemWindow";
	private const string CREATE_WINDOW_PREFAB_PATH = "Menu/Inventory/Prefabs/MenuInventoryCreateWindow";

	/// <summary>
	/// Caps checked by useItem: an item is refused when the current value plus the item's effect
	/// exceeds the cap, e.g. stamina 990 plus 10 gives 1000 &gt; 999 and is refused, while 989 plus
	/// 10 gives 999 and is allowed.
	/// </summary>
	private const int c_stamina_max = 999;
	private const int c_skill_point_max = 99;

	[SerializeField] private MenuInventoryListSwitcher.ContentType m_content_type;

	[SerializeField] private CanvasGroup m_canvas_group;
	[SerializeField] private CharIcon m_icon; // インベントリアイテムのアイコン
	[SerializeField] private Text m_name_text; // アイテム名のテキスト
	[SerializeField] private Text m_count_text; // アイテムの所持数のテキスト
	/// <summary>
	/// Parent of the per-line status rows used for equipment; m_info_line is the row cloned when
	/// more rows are needed.
	/// </summary>
	[SerializeField] private RectTransform m_info_text; // アイテムの効果のテキスト
	[SerializeField] private Text m_info_line; // アイテムの効果のテキスト

	/// <summary>
	/// Its parent object is shown for non-equipment items and hidden for equipment.
	/// </summary>
	[SerializeField] private Text m_info_multi_line; // アイテムの効果のテキスト
	[SerializeField] private Text m_price_text; // 売却価格のテキスト
	[SerializeField] private Text m_button_text; // ボタンのテキスト
	[SerializeField] private Button m_sell_button;
	[SerializeField] private Button m_info_button;

	// 各種子ウィンドウ
	private MenuInventoryCosmoFragmentWindow m_drop_window;
	private MenuInventoryInfoWindow m_info_window;
	private MenuInventorySellWindow m_sell_window;
	private MenuInventoryUseItemWindow m_use_window;
	private MenuInventoryCreateWindow m_create_window;

	/// <summary>
	/// Id of the last selected item, 0 until OnSelectedInventory runs; OnInfoClicked and the open
	/// coroutines read it.
	/// </summary>
	private int m_inventory_id = 0;

	/// <summary>
	/// Five star images; setting Rarity shows each slot whose index is at most the value, so 2
	/// shows slots 0–2, -1 hides all and 4 or more shows all.
	/// </summary>
	[System.Serializable]
	private struct RarityIcon
	{
		public int Rarity
		{
			set
			{
				for ( int index = 0 ; index < Max ; index++ )
				{
					this[index].gameObject.SetActive( index <= value );
				}
			}
		}
		public int Max{ get{ return 5; } }

		[SerializeField] private Image m_icon0;
		[SerializeField] private Image m_icon1;
		[SerializeField] private Image m_icon2;
		[SerializeField] private Image m_icon3;
		[SerializeField] private Image m_icon4;
		/// <summary>
		/// Any index outside 0–4 falls back to the first image.
		/// </summary>
		private Image this[int index]
		{
			get
			{
				switch(index)
				{
					case 0: { return m_icon0; }
					case 1: { return m_icon1; }
					case 2: { return m_icon2; }
					case 3: { return m_icon3; }
					case 4: { return m_icon4; }
				}
				return m_icon0;
			}
		}
	}

	public void Open()
	{
		// Only the Animator's "Opened" flag changes here; the controller plays the transition.
		GetComponent<Animator>().SetBool( "Opened", true );
	}

	public void Close()
	{
		GetComponent<Animator>().SetBool( "Opened", false );
	}

	public void OnOpenEnd()
	{
		// Starts loading the child windows; each load step returns at once if its window already
		// exists, so calling this again creates no duplicates.
		StartCoroutine( loadChildWindow() );
	}

	/**
	 * @brief Infoボタンが押されたときのコールバック
	 */
	public void OnInfoClicked()
	{
		// Usable items: unit-exp items open the use window, skill-point and stamina items are used
		// at once, other supply types do nothing. Other items: Soul, Blueprint and Fragment open
		// the drop window, the rest the info window. A click before loading finishes still works
		// because the open coroutines wait.
		switch(m_content_type)
		{
			case MenuInventoryListSwitcher.ContentType.INVENTORY:
			{
				if( MenuInventoryDataUtility.IsUseItem( m_inventory_id ) )
				{
					switch( MenuInventoryDataUtility.GetSupplyType( m_inventory_id ) )
					{
						case MenuInventoryDataUtility.SupplyType.GainUnitExp:
						{
							StartCoroutine( openUseWindow() );
							break;
						}
						case MenuInventoryDataUtility.SupplyType.GainSkillPoint:
						{
							StartCoroutine( useItem() );
							break;
						}
						case MenuInventoryDataUtility.SupplyType.GainStamina:
						{
							StartCoroutine( useItem() );
							break;
						}
					}
				}
				else
				{
					switch( MenuInventoryDataUtility.GetInventoryType( m_inventory_id ) )
					{
						case MenuInventoryDataUtility.ItemType.Soul:
						case MenuInventoryDataUtility.ItemType.Blueprint:
						case MenuInventoryDataUtility.ItemType.Fragment:
						{
							StartCoroutine( openDropWindow() );
							break;
						}
						default:
						{
							StartCoroutine( openInfoWindow() );
							break;
						}
					}
				}
				break;
			}
			case MenuInventoryListSwitcher.ContentType.FRAGMENT:
			{
				StartCoroutine( openCreateWindow() );
				break;
			}
		}
	}

	/**
	 * @brief Sellボタンが押されたときのコールバック
	 */
	public void OnSellClicked()
	{
		StartCoroutine( openSellWindow() );
	}

	/**
	 * @brief インベントリ内のアイテムが選択されたときに行う処理
	 * @param id　インベントリID
	 */
	public void OnSelectedInventory( int id )
	{
		m_inventory_id = id;

		// Sets the icon id that the Id property and Refresh read.
		m_icon.IconId = id;
		m_name_text.text = getName( id );
		m_count_text.text = getCount( id ).ToString();

		// シナリオ進行と共に、武器のステータス効果が増えるため、
		// テキストの段数を保障する
		if(MenuInventoryDataUtility.GetInventoryType( id ) == MenuInventoryDataUtility.ItemType.Equipment)
		{
			// Equipment status text is split on newlines and empty pieces are dropped, so
			// "ATK+5\n\nDEF+3\n" gives two lines.
			var a_status_list = new List<string>();

			foreach(var status in MenuInventoryDataUtility.GetStatusText( id ).Split('\n'))
			{
				if(string.IsNullOrEmpty( status ))
				{
					continue;
				}

				a_status_list.Add( status );
			}

			// 段数が足りない分、追加する
			for(int i = m_info_text.childCount-1 ; i<a_status_list.Count ; i++)
			{
				// The loop starts at childCount-1, so it adds lines minus (childCount-1) clones;
				// e.g. 2 children and 3 lines add 2 clones. Clones are parented without keeping
				// their world position.
				var a_obj = Instantiate( m_info_line.gameObject ) as GameObject;
				a_obj.GetComponent<RectTransform>().SetParent( m_info_text, false);
			}

			// Moving the multi-line text's parent to the end keeps it behind the rows when it
			// shares their parent, so child indexes from 0 reach rows.
			m_info_multi_line.transform.parent.transform.SetAsLastSibling();

			// テキストを振り分ける
			for(int i=0 ; i<a_status_list.Count ; i++)
			{
				var a_str = a_status_list[i];

				// Rows are filled by child index, one per status line.
				var a_line = m_info_text.transform.GetChild( i ).gameObject;
				a_line.GetComponent<Text>().text = a_str;
				a_line.SetActive( true );
			}

			// 余ったオブジェクトは非表示にしておく
			for(int i= a_status_list.Count ; i<m_info_text.transform.childCount ; i++)
			{
				// Surplus rows are hidden, not destroyed, so the row count only grows across
				// selections.
				m_info_text.transform.GetChild( i ).gameObject.SetActive( false );
			}

			m_info_multi_line.transform.parent.gameObject.SetActive( false );
		}
		else
		{
			// Non-equipment items hide every row and show the full status text in the multi-line
			// field instead.
			for(int i=0 ; i<m_info_text.transform.childCount ; i++)
			{
				m_info_text.transform.GetChild( i ).gameObject.SetActive( false );
			}
			m_info_multi_line.transform.parent.gameObject.SetActive( true );

			m_info_multi_line.text = MenuInventoryDataUtility.GetStatusText( id );
		}

		// アイテムが合成素材として使われる場合、「合成する」表記にする
		m_price_text.text = getPriceString( id );

		// Label priority: fragments always read "create", other usable items "use", everything
		// else "info".
		bool a_is_fragment = MenuInventoryDataUtility.GetInventoryType( id ) == MenuInventoryDataUtility.ItemType.Fragment;
		bool a_use_flag = MenuInventoryDataUtility.IsUseItem( id ); // true: 使用  false: Info
		string a_label_key = a_is_fragment ? "INVENTORY_DETAIL_CREATE" : a_use_flag ? "INVENTORY_DETAIL_USE" : "INVENTORY_DETAIL_INFO";
		m_button_text.text = LocalizeTable.GetText( a_label_key );

		// 任意施設シナリオ進行前のため、x0 売却不可の場合はボタンを非アクティブ
		int a_price = MenuInventoryDataUtility.GetSellingPrice( id );
		// A price of zero or below marks an item that cannot be sold, so the button is
		// disabled.
		m_sell_button.interactable = a_price > 0;

		// 表示/使用できないアイテムの場合は、使用（Info）ボタンを非アクティブ
		bool a_info_button_flag = MenuInventoryDataUtility.GetInventoryType( m_inventory_id ) != MenuInventoryDataUtility.ItemType.Supplies || MenuInventoryDataUtility.IsUseItem( m_inventory_id );
		// The Info button is disabled only for supplies that cannot be used; all other kinds keep
		// it enabled.
		m_info_button.interactable = a_info_button_flag;
	}

	public void Refresh()
	{
		// A zero or negative icon id means nothing to show, so the refresh is skipped.
		if( 0 < Id )
		{
			OnSelectedInventory( Id );
		}
	}

	void Awake()
	{
	}
	
	void Start()
	{
	}
	
	void Update()
	{
	}

	void OnDestroy()
	{
		// The children are parented under the resident front UI object, not under this panel, so
		// they are destroyed here to avoid outliving it.
		if( m_info_window != null )
		{
			Destroy( m_info_window.gameObject );
			m_info_window = null;
		}

		if( m_drop_window != null )
		{
			Destroy( m_drop_window.gameObject );
			m_drop_window = null;
		}

		if( m_sell_window != null )
		{
			Destroy( m_sell_window.gameObject );
			m_sell_window = null;
		}

		if( m_use_window != null )
		{
			Destroy( m_use_window.gameObject );
			m_use_window = null;
		}

		if( m_create_window != null )
		{
			Destroy( m_create_window.gameObject );
			m_create_window = null;
		}
	}

	//子ウィンドウが閉じきった後のコールバック
	private void onChildClosed()
	{
		// Every loaded child is deactivated here; a window still null at this point is skipped.
		if( m_sell_window != null ) m_sell_window.gameObject.SetActive( false );
		if( m_info_window != null ) m_info_window.gameObject.SetActive( false );
		if( m_drop_window != null ) m_drop_window.gameObject.SetActive( false );
		if( m_use_window != null ) m_use_window.gameObject.SetActive( false );
		if( m_create_window != null ) m_create_window.gameObject.SetActive( false );

		// Raised only after every loaded child has been hidden.
		ChildClosendEvent.Invoke();
	}

	private string getName( int id )
	{
		return MenuInventoryDataUtility.GetName( id );
	}

	private int getCount( int id )
	{
		return MenuInventoryDataUtility.GetStockCount( id );
	}

	private string getInfo( int id )
	{
		return MenuInventoryDataUtility.GetStatusText( id );
	}

	private string getPriceString( int id )
	{
		return MenuInventoryDataUtility.GetSellingPriceString( id );
	}

	/**
	 * @brief 各種子ウィンドウをロードして、待機する
	 */
	private IEnumerator loadChildWindow()
	{
		// Each load sequence is stepped one frame at a time and finishes before the next starts,
		// so the info window is ready first and the create window last.
		foreach( var seq in loadInfoWindow() )
		{
			yield return null;
		}

		foreach( var seq in loadDropWindow() )
		{
			yield return null;
		}

		foreach( var seq in loadSellWindow() )
		{
			yield return null;
		}

		foreach( var seq in loadUseWindow() )
		{
			yield return null;
		}

		foreach( var seq in loadCreateWindow() )
		{
			yield return null;
		}
	}

	//ドロップ情報ウィンドウのロード
	private IEnumerable loadDropWindow()
	{
		if( m_drop_window != null )
		{
			yield break;
		}

		// The request is polled once per frame until the asset is ready.
		var req = Resources.LoadAsync( DROP_WINDOW_PREFAB_PATH );
		while( req.isDone == false )
		{
			yield return null;
		}

		// The instance goes under the front UI object, its Closed event is routed to
		// onChildClosed, and it stays hidden until opened.
		var info_obj = Instantiate( req.asset ) as GameObject;
		info_obj.GetComponent<RectTransform>().SetParent( ResidentUI2D.GetFrontGameObject().transform, false );

		m_drop_window = info_obj.GetComponent<MenuInventoryCosmoFragmentWindow>();
		m_drop_window.Closed.AddListener( onChildClosed );
		m_drop_window.gameObject.SetActive( false );

		m_drop_window.IsRecurrent = true;
	}

	//アイテム情報ウィンドウのロード
	private IEnumerable loadInfoWindow()
	{
		if( m_info_window != null )
		{
			yield break;
		}

		var req = Resources.LoadAsync( INFO_WINDOW_PREFAB_PATH );
		while( req.isDone == false )
		{
			yield return null;
		}

		var info_obj = Instantiate( req.asset ) as GameObject;
		info_obj.GetComponent<Transform>().SetParent( ResidentUI2D.GetFrontGameObject().transform, false );

		m_info_window = info_obj.GetComponent<MenuInventoryInfoWindow>();
		// Info, sell and use windows report through EndEvent, drop and create windows through
		// Closed; all lead to onChildClosed.
		m_info_window.EndEvent.AddListener( onChildClosed );
		m_info_window.gameObject.SetActive( false );
	}

	//売却ウィンドウのロード
	private IEnumerable loadSellWindow()
	{
		if( m_sell_window != null )
		{
			yield break;
		}

		var req = Resources.LoadAsync( SELL_WINDOW_PREFAB_PATH );
		while( req.isDone == false )
		{
			yield return null;
		}

		var sell_obj = Instantiate( req.asset ) as GameObject;
		sell_obj.GetComponent<RectTransform>().SetParent( ResidentUI2D.GetFrontGameObject().transform, false );

		m_sell_window = sell_obj.GetComponent<MenuInventorySellWindow>();
		m_sell_window.EndEvent.AddListener( onChildClosed );
		m_sell_window.gameObject.SetActive( false );
	}

	//アイテム使用ウィンドウのロード
	private IEnumerable loadUseWindow()
	{
		if( m_use_window != null )
		{
			yield break;
		}

		var req = Resources.LoadAsync( USE_WINDOW_PREFAB_PATH );
		while( req.isDone == false )
		{
			yield return null;
		}

		var use_obj = Instantiate( req.asset ) as GameObject;
		use_obj.GetComponent<RectTransform>().SetParent( ResidentUI2D.GetFrontGameObject().transform, false );

		m_use_window = use_obj.GetComponent<MenuInventoryUseItemWindow>();
		m_use_window.EndEvent.AddListener( onChildClosed );
		m_use_window.gameObject.SetActive( false );
	}

	//アイテム作成ウィンドウのロード
	private IEnumerable loadCreateWindow()
	{
		if( m_create_window != null )
		{
			yield break;
		}

		var req = Resources.LoadAsync( CREATE_WINDOW_PREFAB_PATH );
		while( req.isDone == false )
		{
			yield return null;
		}

		var create_obj = Instantiate( req.asset ) as GameObject;
		create_obj.GetComponent<RectTransform>().SetParent( ResidentUI2D.GetFrontGameObject().transform, false );

		m_create_window = create_obj.GetComponent<MenuInventoryCreateWindow>();
		m_create_window.Closed.AddListener( onChildClosed );
		m_create_window.gameObject.SetActive( false );
	}

	//ドロップ情報ウィンドウを開く
	private IEnumerator openDropWindow()
	{
		// Waits frame by frame until loadChildWindow has created the window, then activates it
		// before setting the target id and opening it.
		while( m_drop_window == null )
		{
			yield return null;
		}

		m_drop_window.gameObject.SetActive( true );
		m_drop_window.TargetId = m_inventory_id;
		m_drop_window.Open();

		ChildOpenedEvent.Invoke();

		CommonSE.PlayOK();
	}

	//アイテム情報ウィンドウを開く
	private IEnumerator openInfoWindow()
	{
		// Same wait-activate-open order as the drop window, passing the id as ItemId.
		while( m_info_window == null )
		{
			yield return null;
		}

		m_info_window.gameObject.SetActive( true );
		m_info_window.ItemId = m_inventory_id;
		m_info_window.Open();

		ChildOpenedEvent.Invoke();

		CommonSE.PlayOK();
	}

	//売却ウィンドウを開く
	private IEnumerator openSellWindow()
	{
		// Same pattern; the sell window receives the id as InventoryId.
		while( m_sell_window == null )
		{
			yield return null;
		}

		m_sell_window.gameObject.SetActive( true );
		m_sell_window.InventoryId = m_inventory_id;
		m_sell_window.Open();

		ChildOpenedEvent.Invoke();

		CommonSE.PlayOK();
	}

	//アイテム使用ウィンドウを開く
	private IEnumerator openUseWindow()
	{
		// Same pattern; the use window receives the id as IconId.
		while( m_use_window == null )
		{
			yield return null;
		}

		m_use_window.gameObject.SetActive( true );
		m_use_window.IconId = m_inventory_id;
		m_use_window.Open();

		ChildOpenedEvent.Invoke();

		CommonSE.PlayOK();
	}

	//アイテム使用処理
	private IEnumerator useItem()
	{
		// サーバーにリクエストを送り、効果を消費する
		var json_send = new ApiArrowItemUseSend.JSONData();
		var json_recv = new ApiArrowItemUseReceive.JSONData();

		// One item is used per request; unitId -1 is sent for these items, which target no unit.
		json_send.itemId = Id;
		json_send.num = 1;
		json_send.unitId = -1;

		// Effect.Value[0] is the amount added to stamina or skill points and is checked against
		// the caps below.
		var item_data = GameConstParameter.GetInstance().ItemData[ Id ];
		var user_info = GameParameter.GetInstance().UserInfo;
		// 現在値と合算して、上限を超える場合は使用できない
		switch( MenuInventoryDataUtility.GetSupplyType( m_inventory_id ) )
		{
			case MenuInventoryDataUtility.SupplyType.GainStamina:
			{
				// A refusal shows a toast, plays the error sound and ends before any request is
				// sent.
				if( c_stamina_max < item_data.Effect.Value[0] + user_info.Stamina )
				{
					Toast.Instantiate( new Toast.Arg( LocalizeTable.GetText( "ITEM_CANT_USE_MAX_STAMINA" ) ) );
					CommonSE.PlayError();
					yield break;
				}
				break;
			}
			case MenuInventoryDataUtility.SupplyType.GainSkillPoint:
			{
				if(  c_skill_point_max < item_data.Effect.Value[0] + user_info.SkillPoint )
				{
					Toast.Instantiate( new Toast.Arg( LocalizeTable.GetText( "ITEM_CANT_USE_SKILLPOINT" ) ) );
					CommonSE.PlayError();
					yield break;
				}
				break;
			}
		}

		// The confirmation sound plays before the request, not after the server answers.
		CommonSE.PlayOK();

		var http_send_recv = HTTPConnection.Run( "item/use", json_send, json_recv );

		// The request is polled once per frame until complete.
		while( http_send_recv.IsComplete == false )
		{
			yield return null;
		}

		// On success skill points are raised locally by the effect amount and the stock drops by
		// one; stamina is not changed here, and the panel is not refreshed by this method.
		if( http_send_recv.IsSuccess )
		{
			Debug.Log( "data:" + json_recv );

			var responce = (ApiArrowItemUseReceive.JSONData)http_send_recv.Responce;

			//使用したのがスキルポイントの場合はクライアント側で所持点を加算する
			if( MenuInventoryDataUtility.GetSupplyType( m_inventory_id ) == MenuInventoryDataUtility.SupplyType.GainSkillPoint )
			{
				GameParameter.GetInstance().UserInfo.SkillPoint += item_data.Effect.Value[0];
			}

			// アイテムを一つ減らす
			GameParameter.GetInstance().AddItem( Id, -1 );
		}
		else
		{
			// On failure only the log and the error sound happen; no local value changes.
			Debug.LogError( "Item Use error" );
			CommonSE.PlayError();
			yield break;
		}
	}

	private IEnumerator openCreateWindow()
	{
		while( m_create_window == null )
		{
			yield return null;
		}

		m_create_window.gameObject.SetActive( true );
		
		// ProductIDに変換する
		int icon_id = m_inventory_id;
		// The create window needs the id of the finished product, so the fragment's id is
		// converted first.
		int product_id = MenuInventoryDataUtility.GetCompletedId( icon_id );
		m_create_window.ProductId = product_id;
		
		m_create_window.Open();

		ChildOpenedEvent.Invoke();

		CommonSE.PlayOK();
	}
}
