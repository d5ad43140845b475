/*
 * Drives the item re-synthesis window: it shows a product's recipe, lets the player set how many
 * to make and walk down into material sub-recipes, and sends the synthesis request. RecipeContents
 * turns the recipe, stock, money and chosen count into captions and material icons, and History
 * shows the chain of products visited as icons with connectors between them. A click on a material
 * or history icon only records the next state in m_next_material and hides the content controller;
 * OnAnimationEnd later applies that state and shows it again. CreateItem checks money and stock,
 * snapshots a Transaction and starts a coroutine; Created fires in OnCloseEnd only after a
 * successful request.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Network;

using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Menu.Common;

/// <summary>
/// 再合成
/// </summary>
[System.Serializable]
[RequireComponent(typeof(Animator))]
public class MenuInventoryCreateWindow : MonoBehaviour
{
	#region back face

	/// <summary>
	/// 素材リスト（アニメーション後のデータ）
	/// </summary>
	private class MaterialList
	{
		/// <summary>素材の履歴限界数</summary>
		public const int HISTORY_COUNT = 5;
		
		/// <summary>現在注視している素材</summary>
		public int product;
		
		/// <summary>アイコンが最後に遷移した素材</summary>
		public int[] history = new int[HISTORY_COUNT];
		
		/// <summary>アイコンの遷移表示のon/offステート</summary>
		public bool[] history_exists = new bool[HISTORY_COUNT];
	}
	
	/// <summary>
	/// 再合成レシピ履歴
	/// </summary>
	[System.Serializable]
	struct History : IEnumerable
	{
		/// <summary>
		/// Icons for each history slot; a slot counts as shown when its CanvasGroup is
		/// interactable.
		/// </summary>
		[SerializeField]
		CanvasGroup[] m_history;
		/// <summary>
		/// Connectors between neighbouring slots: entry i links slot i and slot i+1, so it holds
		/// one fewer meaningful entry than m_history.
		/// </summary>
		[SerializeField]
		CanvasGroup[] m_transit;
		
		[SerializeField]
		Vector3 m_icon_scale_default;
		[SerializeField]
		Vector3 m_icon_scale_selected;
		
		public int GetId(int i) { return this.m_history[i].GetComponent<CharIcon>().IconId; }
		/// <summary>
		/// Values of zero or less are ignored, so passing -1 keeps the slot's previous id.
		/// </summary>
		public void SetId(int i, int value) { if (0 < value) this.m_history[i].GetComponent<CharIcon>().IconId = value; }
		
		public bool GetActive(int i) { return this.m_history[i].interactable; }
		/// <summary>
		/// Shows or hides slot i, then updates both neighbouring connectors and the icon scales.
		/// </summary>
		public void SetActive(int i, bool value)
		{
			this.m_icon_scale_default = new Vector3(0.7f, 0.7f, 1);
			this.m_icon_scale_selected = new Vector3(1.0f, 1.0f, 1);
			this.m_history[i].interactable = value;
			this.m_history[i].alpha = value ? 1 : 0;
			
			// A connector is visible only when both slots it joins are shown; setting slot i can
			// change the connector on its left and on its right.
			if (0 < i)
			{
				bool exists = this.m_history[i-1].interactable && this.m_history[i].interactable;
				this.m_transit[i-1].interactable = exists;
				this.m_transit[i-1].alpha = exists ? 1 : 0;
			}
			
			if (i + 1 < this.m_history.Count())
			{
				bool exists = this.m_history[i].interactable && this.m_history[i+1].interactable;
				this.m_transit[i].interactable = exists;
				this.m_transit[i].alpha = exists ? 1 : 0;
			}
			
			// Activating a slot makes it the enlarged one and shrinks its neighbours. Hiding it
			// passes the enlarged scale back to slot i-1, which then becomes the last visible
			// slot.
			if (value)
			{
				this.m_history[i].transform.localScale = m_icon_scale_selected;
				
				if (0 < i)
				{
					this.m_history[i-1].transform.localScale = m_icon_scale_default;
				}
				
				if (i + 1 < this.m_history.Count())
				{
					this.m_history[i+1].transform.localScale = m_icon_scale_default;
				}
			}
			else
			{
				this.m_history[i].transform.localScale = m_icon_scale_default;
				
				if (0 < i)
				{
					this.m_history[i-1].transform.localScale = m_icon_scale_selected;
				}
			}
		}
		
        /// <summary>
        /// Yields each slot's CanvasGroup in order, up to Count.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
        	for(int i = 0; i < this.Count; i++)
			{
				yield return this.m_history[i];
			}
        }
		/// <summary>
		/// Tied to MaterialList.HISTORY_COUNT, so the serialized arrays need at least that many
		/// entries.
		/// </summary>
		public int Count { get { return MenuInventoryCreateWindow.MaterialList.HISTORY_COUNT; } }
	}
    
    #endregion
    
	#region content
	
	/// <summary>
	/// レシピ
	/// </summary>
	[System.Serializable]
	struct RecipeContents
	{
		/// <summary>
		/// Upper limit applied in maxCount, and it matches the three-digit "000" padding in the
		/// count caption.
		/// </summary>
		private const int CreateCountMax = 999;
		
		[SerializeField]
		public Text m_caption;
		[SerializeField]
		public Text m_cost_caption;
		[SerializeField]
		public Text m_count_caption;
		
		private int m_id;
		public int Id
		{
			set
			{
				// RefreshDisplay must run before Count is set, because the Count setter loops over
				// the m_recipe that RefreshDisplay loads.
				m_id = value;
				this.RefreshDisplay();
				this.Count = 1;
			}
			
			get { return m_id; }
		}
		
		/// <summary>
		/// Reloads the recipe for Id. Icons beyond the recipe's length are hidden, and each shown
		/// icon gets its stock, required amount and id for a create count of 1.
		/// </summary>
		public void RefreshDisplay()
		{
			this.m_caption.text = string.Format(LocalizeTable.GetText("INVENTORY_DETAIL_CREATE_COST"), string.Empty);
			this.m_cost_caption.text = MenuInventoryDataUtility.GetCreateCost(this.Id).ToString();
			
			m_recipe = MenuInventoryDataUtility.GetRecipe(this.Id);
			
			for(int i = 0; i < this.Materials.Length; i++)
			{
				bool active = i < m_recipe.Count;
				this.Materials[i].Active = active;
				
				if (!active) {
					continue;
				}
				
				// The stock comes from getStockCount, so a material that appears more than once in
				// the recipe is not counted twice.
				this.Materials[i].Stock = this.getStockCount(m_recipe, i);
				this.Materials[i].Required = m_recipe[i].count;
				
				this.Materials[i].CreateCount = 1;
				
				if (active)
				{
					this.Materials[i].Id = m_recipe[i].id;
				}
			}
		}
		
		/// <summary>
		/// Returns the stock left for entry index after earlier entries with the same id have taken
		/// their share for create_count items. Example: entries A×2 then A×1, stock A=7,
		/// create_count 2: the second entry gets 7 − 2·2 = 3.
		/// </summary>
		int getStockCount(MenuInventoryDataUtility.Recipe recipe, int index, int create_count = 1)
		{
			int value = MenuInventoryDataUtility.GetStockCount(recipe[index].id);
			
			int item = recipe[index].id;
			for (int i = 0; i < index; i++)
			{
				if (recipe[i].id == item)
					value -= recipe[i].count * create_count;
			}
			
			// Clamped so an over-committed material shows 0 rather than a negative stock.
			return Math.Max(value, 0);
		}
		
		[SerializeField]
		public MenuInventoryCreateMaterialIcon[] m_materials;
		
		MenuInventoryDataUtility.Recipe m_recipe;
		
		private int m_count;
		/// <summary>
		/// Stores the count and rewrites the "current/max" caption, the total cost and each
		/// material's per-count stock. It does not clamp; Increment, Decrement and Maximize enforce
		/// the range.
		/// </summary>
		public int Count
		{
			set
			{
				m_count = value;
				
				var format = LocalizeTable.GetText("HOME_STATUS_STAMINA");
				this.m_count_caption.text = string.Format(format, value.ToString("000"), this.maxCount().ToString("000"));
				this.m_cost_caption.text = this.Cost.ToString();
				
				for(int i = 0; i < m_recipe.Count; i++)
				{
					this.Materials[i].CreateCount = value;
					this.Materials[i].Stock = this.getStockCount(m_recipe, i, value);
				}
			}
			
			get { return m_count; }
		}
		
		/// <summary>
		/// Steps up only while below maxCount, so the count never goes past what stock, money and
		/// the cap allow.
		/// </summary>
		public void Increment()
		{
			if (this.Count < this.maxCount())
			{
				this.Count++;
			}
		}
		
		/// <summary>
		/// Keeps the count at 1 or more.
		/// </summary>
		public void Decrement()
		{
			if (1 < this.Count)
			{
				this.Count--;
			}
		}
		
		/// <summary>
		/// Math.Max keeps the count at 1 even when maxCount returns 0 because of missing stock or
		/// money.
		/// </summary>
		public void Maximize()
		{
			this.Count = Math.Max(1, this.maxCount());
		}
		
		/// <summary>
		/// Total price: count times the recipe's per-item cost.
		/// </summary>
		public int Cost { get { return m_count * m_recipe.Cost; } }
		
		public MenuInventoryCreateMaterialIcon[] Materials { get { return m_materials; } }
		
		/// <summary>
		/// Returns how many items can be made: the smallest of each material's stock divided by its
		/// summed requirement, money divided by cost, and CreateCountMax. Example: entries A×2,
		/// B×1, A×1, cost 100, stock A=7 and B=5, money 350: A is merged to ×3, giving 7/3=2, B
		/// gives 5, money gives 3, so the result is 2.
		/// </summary>
		public int maxCount()
        {
			int value = int.MaxValue;
            
			// Merges entries that share an id so their counts add up before stock is divided.
			var recipes = new List<MenuInventoryDataUtility.RecipeItem>();
			for(int i = 0; i < m_recipe.Count; i++)
			{
				int item = m_recipe[i].id;
				int index = 0;
				for(int j = 0; j < recipes.Count(); j++)
				{
					if (recipes[j].id == item)
					{
						index = j;
						break;
					}
				}
				
				// index defaults to 0 when no match is found; checking the id again separates a
				// real match from that default, and an empty list skips straight to Add.
				if (index < recipes.Count)
				{
					if (recipes[index].id == item)
					{
						recipes[index] = new MenuInventoryDataUtility.RecipeItem()
						{
							id = m_recipe[i].id,
							count = m_recipe[i].count + recipes[index].count,
							type = m_recipe[i].type
						};
						
						continue;
					}
				}
				
				recipes.Add(m_recipe[i]);
			}
			
			for(int i = 0; i < recipes.Count(); i++)
			{
				var items = GameParameter.GetInstance().UserInfo.Items;
				var count = items.ContainsKey(recipes[i].id) ? items[recipes[i].id].Num / recipes[i].count : 0;
				value = (value < count) ? value : count;
			}
			
			// When the recipe cost is 0, the money limit is set to 1, which caps the result at 1.
			int money_count = (m_recipe.Cost != 0 ? GameParameter.GetInstance().UserInfo.Money / m_recipe.Cost : 1);
			value = (value < money_count) ? value : money_count;
			
			value = (value < CreateCountMax) ? value : CreateCountMax;
			
            return value;
        }
	}
	
	#endregion
	
	#region events

	/// <summary>
	/// close開始イベント
	/// </summary>
	public class OnCloseStarted : UnityEvent
	{
	}

	/// <summary>
	/// closeイベント
	/// </summary>
	public class OnClosed : UnityEvent
	{
	}
	
	/// <summary>
	/// 再合成完了イベント
	/// </summary>
	public class OnCreated : UnityEvent<MenuInventoryDataUtility.Recipe>
	{
	}
	
	#region properties
	
	public OnCloseStarted CloseStarted { get; private set; }
	public OnClosed Closed { get; private set; }
	public OnCreated Created { get; private set; }
	
	/// <summary>
	/// Creates the three events only if they are still null, so listeners can be added as soon as
	/// the component exists.
	/// </summary>
	private MenuInventoryCreateWindow()
	{
		this.CloseStarted = this.CloseStarted ?? new OnCloseStarted();
		this.Closed = this.Closed ?? new OnClosed();
		this.Created = this.Created ?? new OnCreated();
	}

	#region アクセサ
	
	/// <value>レシピ</value>
	[SerializeField]
	private RecipeContents m_recipe_content;
	
	/// <value>トランザクション</value>
	private Transaction m_transaction;
	/// <summary>
	/// Snapshot of the request, so count changes made while the request is in flight do not affect
	/// the stock update afterwards. is_done links the coroutine's success to OnCloseEnd.
	/// </summary>
	struct Transaction
	{
		public MenuInventoryDataUtility.Recipe recipe;
		public int create_count;
		public bool is_done;
	}
	
	/// <value>再合成後の注視する素材ID</value>
    public int ProductId
    {
		// Resets the view to a single product: slot 0 holds its id and is shown, and the other
		// slots are hidden, keeping their old ids because -1 is ignored by SetId.
		set
		{
			this.m_product_caption.text = MenuInventoryDataUtility.GetName(value);
			
			var recipe = MenuInventoryDataUtility.GetRecipe(value);
			this.m_recipe_content.Id = value;
			
			for(int i = 0; i < this.m_history.Count; i++)
			{
				this.m_history.SetId(i, i == 0 ? value : -1);
				this.m_history.SetActive(i, i == 0);
			}
		}
        get { return this.m_recipe_content.Id; }
    }
	
	/// <summary>
	/// フラグ：オープン中かどうか
	/// </summary>
	public bool IsOpened { get; set; }
	
	#endregion
	#endregion
	
	#region events
	
	/// <value>製品の名前CAPTION</value>
	[SerializeField]
	public Text m_product_caption;
	
	/// <value>レシピ情報のコントローラ（前面に位置するレシピ情報）</value>
	[SerializeField]
	MenuInventoryCreateContentController m_content_controller;
	
	/// <value>レシピ履歴</value>
	[SerializeField]
	History m_history;
	
	/// <value>次の素材（コントローラからの受け渡し用）</value>
	private MaterialList m_next_material;
	
	#endregion events

	#endregion
	
	#region events
	
	/// <summary>
	/// Expects ProductId to be set first, since slot 0 of the pending history is seeded from it for
	/// later navigation.
	/// </summary>
	public void Open()
	{
		var animator = GetComponent<Animator>();
		animator.ResetTrigger("Exit");
		animator.SetTrigger("Enter");
		animator.SetBool("Covered", true);
		
		this.m_next_material.history_exists[0] = true;
		this.m_next_material.history[0] = this.ProductId;
	}

	public void OnCloseButton()
	{
		Dalmeria.Arrow.Utility.Miscellaneous.CommonSE.PlayCancel();
		this.Close();
	}
	
	/// <summary>
	/// Resets "Enter" before setting "Exit" so that a trigger left pending by an earlier call
	/// cannot reopen the window.
	/// </summary>
	public void Close()
	{
		var animator = GetComponent<Animator>();
		animator.ResetTrigger("Enter");
		animator.SetTrigger("Exit");
		animator.SetBool("Covered", false);
	}
	
	/// <summary>
	/// リアクション：アイテム作成アクト
	/// </summary>
	public void CreateItem()
	{
		// Checks run in order: money, then stock, then a positive count. The first check that
		// fails shows its toast and stops.
		if (!isEnoughMoney(this.m_recipe_content.Count) )
		{
			Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("NETWORK_ERROR_903")));
			return;
		}
		
		if (!isEnoughStock(this.m_recipe_content.Count) )
		{
			Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("INVENTORY_CREATE_WARNING_MATERIAL")));
			return;
		}
		
		if (this.m_recipe_content.Count <= 0)
		{
			Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("INVENTORY_CREATE_WARNING_MATERIAL")));
			return;
		}
		
		// Captures the recipe and count now; updateServerParameter and OnCloseEnd read only this
		// snapshot.
		this.m_transaction = new Transaction();
		this.m_transaction.recipe = MenuInventoryDataUtility.GetRecipe(this.ProductId);
		this.m_transaction.create_count = this.m_recipe_content.Count;
		this.m_transaction.is_done = false;
		
		StartCoroutine(this.updateServerParameter() );
		Dalmeria.Arrow.Utility.Miscellaneous.CommonSE.PlayOK();
	}
	
	/// <summary>
	/// リアクション：素材がクリックされた
	/// </summary>
	/// <param name="id">選択された素材のID</param>
	public void DisplayMaterialRecipe(int id)
	{
		// A material without a compost recipe opens a separate window instead of moving this
		// window's history.
		var recipe = MenuInventoryDataUtility.GetRecipe(id);
		
		if (!recipe.IsCompost)
		{
			MenuInventoryCosmoFragmentWindow.Instantiate(id);
			return;
		}
		
		// Hiding the controller starts its animation, which ends in OnAnimationEnd; that is where
		// the state built below takes effect.
		this.m_content_controller.Hide();
		
		this.m_next_material.product = id;
		for(int i = 0; i < MaterialList.HISTORY_COUNT; i++)
		{
			this.m_next_material.history_exists[i] = false;
		}
		// Copies the visible slots and puts the clicked id in the first hidden slot. Slots after
		// it stay cleared. If all slots are visible, no slot gets the new id, but the product
		// still changes.
		for(int i = 0; i < MaterialList.HISTORY_COUNT; i++)
		{
			if (this.m_history.GetActive(i) )
			{
				this.m_next_material.history_exists[i] = true;
				this.m_next_material.history[i] = this.m_history.GetId(i);
			}
			else
			{
				this.m_next_material.history_exists[i] = true;
				this.m_next_material.history[i] = id;
				break;
			}
		}
	}
	
	/// <summary>
	/// リアクション：履歴クリック
	/// </summary>
	/// <param name="index">履歴インデックス</param>
	public void TraceBackHistory(int index)
	{
		this.m_content_controller.Hide();
		
		// Keeps slots 0..index and clears the rest. It relies on m_next_material still matching
		// the displayed history, which OnAnimationEnd keeps in step.
		for(int i = index + 1; i < MaterialList.HISTORY_COUNT; i++)
		{
			this.m_next_material.history_exists[i] = false;
		}
		
		this.m_next_material.product = m_history.GetId(index);
		
		Dalmeria.Arrow.Utility.Miscellaneous.CommonSE.PlaySelect();
	}
	
	/// <summary>
	/// リアクション：再合成数を＋
	/// </summary>
	public void IncrementCreateCount()
	{
		Dalmeria.Arrow.Utility.Miscellaneous.CommonSE.PlaySelect();
		this.m_recipe_content.Increment();
	}
	
	/// <summary>
	/// リアクション：再合成数を－
	/// </summary>
	public void DecrementCreateCount()
	{
		Dalmeria.Arrow.Utility.Miscellaneous.CommonSE.PlaySelect();
		this.m_recipe_content.Decrement();
	}
	
	/// <summary>
	/// リアクション：再合成数を最大
	/// </summary>
	public void MaximizeCreateCount()
	{
		Dalmeria.Arrow.Utility.Miscellaneous.CommonSE.PlaySelect();
		this.m_recipe_content.Maximize();
	}
	
	/// <summary>
	/// リアクション：オープンアニメ終了時
	/// </summary>
	public void OnOpenEnd()
	{
		// Called when the open animation ends. It starts every opening at a count of 1.
		this.m_recipe_content.Count = 1;
		this.IsOpened = true;
	}
	
	/// <summary>
	/// リアクション：クローズアニメ終了時
	/// </summary>
	public void OnCloseEnd()
	{
		// Closed is raised before Created, so listeners see the window closed before they see the
		// synthesis result.
		this.GetComponent<Animator>().SetTrigger("IsExit");
		this.IsOpened = false;
		this.Closed.Invoke();
		
		// Clearing the flag makes Created fire only once per successful request.
		if (this.m_transaction.is_done)
		{
			this.m_transaction.is_done = false;
			this.Created.Invoke(this.m_transaction.recipe);
		}
	}
	
	/// <summary>
	/// リアクション：アニメ終了時
	/// アニメーション終了時に子にあたるMenuInventoryCreateContentControllerから
	/// 呼ばれるメソッド。
	/// MenuInventoryCreateContentControllerのアニメーションイベントの名前に「OnAnimationEnd」があり、
	/// アニメーションイベントによって呼ばれる
	/// </summary>
	public void OnAnimationEnd(string animation_name)
	{
		// Applies the state queued by DisplayMaterialRecipe or TraceBackHistory: caption, recipe
		// (which resets the count to 1), and each history slot's visibility and id.
		this.m_product_caption.text = MenuInventoryDataUtility.GetName(this.m_next_material.product);
		this.m_recipe_content.Id = m_next_material.product;
		
		for(int i = 0; i < this.m_history.Count; i++)
		{
			this.m_history.SetActive(i, m_next_material.history_exists[i]);
			this.m_history.SetId(i, m_next_material.history[i]);
		}
		
		this.m_content_controller.Show();
	}
	
	public void OnRefresh()
	{
		this.m_recipe_content.RefreshDisplay();
	}
	
	#endregion
	
	/// <summary>
	/// unity event: Awake
	/// </summary>
	void Awake()
	{
		// Created in Awake, so Open and the click handlers have it before any interaction.
		this.m_next_material = new MaterialList();
	}
	
	// Use this for initialization
	void Start ()
	{
		for (int i = 0; i < m_recipe_content.Materials.Length; i++)
		{
			this.m_recipe_content.Materials[i].ClickedEvent.AddListener(this.DisplayMaterialRecipe);
		}

		// アニメーションが変わると再設定必要な為、キャッシュ不可
		this.m_content_controller.AnimationEndEvent.AddListener(this.OnAnimationEnd);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// Stock is already reduced for duplicate materials at the current count, while Required is per
	/// item, so Required is multiplied by count here.
	/// </summary>
	private bool isEnoughStock(int count = 1)
	{
		for(int i = 0; i < m_recipe_content.Materials.Length; i++)
		{
			if (!m_recipe_content.Materials[i].Active) {
				continue;
			}
			
			var required = m_recipe_content.Materials[i].Required * count;
			if (m_recipe_content.Materials[i].Stock < required) {
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Compares the full price for count items with the money the player holds; an equal amount is
	/// enough.
	/// </summary>
	private bool isEnoughMoney(int count = 1)
	{
		var cost = MenuInventoryDataUtility.GetCreateCost(m_recipe_content.Id);
		var holdingMoney = GameParameter.GetInstance().UserInfo.Money;
		
		return count * cost <= holdingMoney;
	}
	
	private IEnumerator updateServerParameter()
	{
		ApiArrowItemSynthesizeSend.JSONData json_send = new ApiArrowItemSynthesizeSend.JSONData();
		ApiArrowItemSynthesizeReceive.JSONData json_recv = new ApiArrowItemSynthesizeReceive.JSONData();
		
		json_send.itemId = this.m_transaction.recipe.Product;
		json_send.itemNum = this.m_transaction.create_count;
		
		HTTPConnection http_send_recv = HTTPConnection.Run("item/synthesize", json_send, json_recv);

		// Polls the connection once per frame until it finishes.
		while (http_send_recv.IsComplete == false)
		{
			yield return null;
		}
		
		// 成功
		if (http_send_recv.IsSuccess)
		{
			Debug.Log("data:" + json_recv);

			var res = (ApiArrowItemSynthesizeReceive.JSONData)http_send_recv.Responce;

			// Adds the products and subtracts each recipe entry times the count. Entries with the
			// same id are each subtracted.
			GameParameter.GetInstance ().AddItem (this.m_transaction.recipe.Product, this.m_transaction.create_count);
			for (int i = 0; i < this.m_transaction.recipe.Count; i++) {
					GameParameter.GetInstance ().AddItem (this.m_transaction.recipe [i].id, -this.m_transaction.recipe [i].count * this.m_transaction.create_count);
			}

			AudioManager.PlaySECommon("MENU_ACCESSORIES_MAKE");
			
			// Redraws with the new stock, then resets the count, since the previous count may no
			// longer be affordable.
			this.m_recipe_content.RefreshDisplay();
			this.m_recipe_content.Count = 1;
			
			this.m_transaction.is_done = true;
		}
		// 失敗
		else
		{
			// On failure only an error is logged; is_done stays false, so Created is not raised.
			Debug.LogError("Item Create error");
		}
		
		yield break;
	}
}
