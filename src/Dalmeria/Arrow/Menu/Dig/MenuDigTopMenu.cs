/*
 * Drives the dig menu's top screen. It fetches or reuses the cave status, fills the stamina,
 * strike-cost and defence labels from it, and opens sub-screens for the rule page, the log,
 * defence and enemy search. Awake creates the MenuDigBaseManger during instantiation; Instantiate
 * then calls setArg and starts Initialize, which runs the status request through that manager and
 * stores dig info in it. A null GameParameter QuestInfo.CaveStatus means a fresh open that
 * requests the status, while a cached value means a return from battle. Sub-screens close the
 * content through the animator's Open flag, and ReInitialize refreshes the data and reopens it
 * when they finish.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Menu.EventInfo;

namespace Dalmeria.Arrow.Menu.Dig
{
	public class MenuDigTopMenu:MonoBehaviour
	{
		/// <summary>
		/// Resources path loaded by Instantiate; the prefab's root object must carry a
		/// MenuDigTopMenu component for GetComponent to find it.
		/// </summary>
		public const string prefab_path = "Menu/Dig/Prefabs/DigSelectTop";

		// staminaの最大値
		public int max_stamina = 30;

		/// <summary>
		/// Setup options with a chainable SetParent and a finish event that callers may replace.
		/// </summary>
		[System.Serializable]
		public class Arg
		{
			[SerializeField] private RectTransform m_parent;
			[SerializeField] private OnFinishedEvent m_on_finished = new OnFinishedEvent();

			public Arg()
			{
			}

			public RectTransform Parent {
				get {
					return m_parent;
				}
				private set {
					m_parent = value;
				}
			}

			public OnFinishedEvent OnFinished {
				get {
					return m_on_finished;
				}
				set {
					m_on_finished = value;
				}
			}
			
			public Arg SetParent(RectTransform parent)
			{
				Parent = parent;
				return this;
			}
		}
		
		public enum ResultType {
			OK,
			CLOSE,
			CANCEL,
		}
		
		[System.Serializable]
		public class OnFinishedEvent : UnityEngine.Events.UnityEvent<ResultType>
		{}
		
		// Animator
		[SerializeField] Animator m_animator;
		/// <summary>
		/// Mirrors the animator's Open bool and is written only by setOpenForContents, so OnEnable
		/// can reapply the last value after a re-enable.
		/// </summary>
		[SerializeField, HideInInspector] bool m_animator_parameter_open = false;
		
		// 制御用クラス
		[SerializeField] private MenuDigRule m_rule_control;
		ResultType m_result = ResultType.CANCEL;
		
		private MenuDigBaseManger m_base_manager;
		
		private ApiArrowCaveStatusReceive.JSONData m_cave_status;
		/// <summary>
		/// Unix time when the attack window ends, equal to CaveStatusSetTime plus offenseSec; a set
		/// time of 1000 and offenseSec of 300 give 1300.
		/// </summary>
		private long m_offense_end_time;
		
		[SerializeField] private Text m_attack_cost;
		[SerializeField] private Text m_stamina_text;
		[SerializeField] private Text m_deffence_state;
		[SerializeField] private GameObject m_strike_obj;
		[SerializeField] private GameObject m_strike_cost_obj;
		[SerializeField] private GameObject m_deffence_obj;

		/// <summary>
		/// Awake has already run inside GameObject.Instantiate, so the manager exists before
		/// Initialize starts on this component.
		/// </summary>
		public static MenuDigTopMenu Instantiate(Arg arg)
		{
			var prefab = GameObject.Instantiate(Resources.Load(prefab_path)) as GameObject;
			
			var ret = prefab.GetComponent<MenuDigTopMenu>();
			ret.setArg(arg);
			ret.StartCoroutine(ret.Initialize(ResidentUI2D.GetMainGameObject().transform));
			return ret;
		}
		
		public ResultType Result {
			get {
				return m_result;
			}
			private set {
				m_result = value;
			}
		}

		public MenuDigBaseManger BaseManger
		{
			get{ return m_base_manager; }	
			private set{ m_base_manager = value; }
		}

		public void OnRule()
		{
			CommonSE.PlayOK();
			EventInfoManager.Arg event_arg = new EventInfoManager.Arg(EventInfoManager.WebType.DIG);
			EventInfoManager.Instantiate(event_arg);
		}

		public void OnLog()
		{
			CommonSE.PlayOK();
			MenuDigLog.Instansiate(m_base_manager);
		}

		/// <summary>
		/// Closes the content and opens the defence screen with the current status; finishing it
		/// requests fresh status and reopens.
		/// </summary>
		public void OnDeffence()
		{
			CommonSE.PlayOK();
			setOpenForContents(false);

			var exp =  MenuDigExp.Instansiate(m_base_manager,m_cave_status);
			exp.OnFinished.AddListener((MenuDigExp.ResultType x) => {
				StartCoroutine(ReInitialize());
			} );
		}

		public void OnStrike()
		{
			CommonSE.PlayOK();

			int current_gold = GameParameter.GetInstance().UserInfo.Money;
			// With an end time of 1300 and now at 1200, countdown_sec is 100, so the code below
			// skips the purchase prompt and opens enemy search even when gold is short.
			long countdown_sec = m_offense_end_time - TimeHelper.GetNowUnixTime() ;
			// ゴールド不足とクールタイムじゃない場合、購入ウインドウを表示
			if ( (current_gold < m_cave_status.offenseCostMoney) && ( countdown_sec <= 0 ) ) {
				string message = LocalizeTable.GetText("GOLDRUSH_BUY_COIN");
				
				MessageBox.Arg arg = new MessageBox.Arg(message)
					.SetFrameType("BasicYesNo")
					.SetCancelable(false);
				MessageBox preview = MessageBox.Instantiate(arg);
				
				preview.OnFinished.AddListener((MessageBox.ResultType x) => {
					if (x == MessageBox.ResultType.YES)
					{
						// OK => ゲーム内通貨購入
						Exchange.MenuExchangeWindow.Instantiate(null);
					}
				});
			}else{

				setOpenForContents(false);

				// Enemy search gets whether a strike costs gold and the window's end time.
				MenuDigEnemySearch.Arg arg = new MenuDigEnemySearch.Arg(transform, (m_cave_status.offenseCostMoney != 0), m_offense_end_time);
				MenuDigEnemySearch enemy_search = MenuDigEnemySearch.Instantiate(arg,m_base_manager);
				enemy_search.OnFinished.AddListener((MenuDigEnemySearch.ResultType x) => {
					StartCoroutine(ReInitialize());
				} );


			}

		}

		public void OnClose()
		{
			CommonSE.PlayCancel();
			// Destroy takes effect at the end of the frame, and OnDestroy also removes the
			// manager; clearing the cache makes the next open request fresh status.
			GameObject.Destroy(this.gameObject);
			// JSON保持しない
			GameParameter.GetInstance().QuestInfo.CaveStatus = null;
		}

		void OnDestroy() {
			if (m_base_manager != null) {
				GameObject.Destroy(m_base_manager.gameObject);
			}
		}

		void Awake() {
			// Mangerの初期化
			m_base_manager = MenuDigBaseManger.Instantiate();
		}

		/// <summary>
		/// Reapplies the mirrored Open value to the animator whenever the object becomes enabled
		/// again.
		/// </summary>
		void OnEnable() {
			if (m_animator != null) {
				m_animator.SetBool("Open", m_animator_parameter_open);
			}
		}

		private void setArg(Arg sarg)
		{
			// 単純な初期化
			m_cave_status = new ApiArrowCaveStatusReceive.JSONData();
		}

		System.Collections.IEnumerator Initialize(Transform parent)
		{
			setOpenForContents(false);

			// Parents the menu under the main UI's Middle child; passing false keeps the local
			// layout instead of the world position.
			base.GetComponent<RectTransform>().SetParent(parent.FindChild("Middle"), false);

			bool is_from_battle = false;
			// No cached status means a fresh open; the lambda stores the response, caches it, and
			// derives the end time before the yield resumes.
			if(GameParameter.GetInstance().QuestInfo.CaveStatus == null){
				// JSONの取得
				yield return m_base_manager.RequestCaveStatus(
					(bool success, ApiArrowCaveStatusReceive.JSONData received) => {
						if (!success) {
							DebugLog.Use9528("NetWorkError");	// 9528:ネットワークエラー
						}
						m_cave_status = received;
						// JSON保持
						GameParameter.GetInstance().QuestInfo.CaveStatus = received;
						// 攻撃不可能になったであろう時間
						m_offense_end_time = GameParameter.GetInstance().QuestInfo.CaveStatusSetTime + m_cave_status.offenseSec;
					});
			}else{	// 戦闘後に初期化
				// JSON取得
				m_cave_status = GameParameter.GetInstance().QuestInfo.CaveStatus;
				// 攻撃不可能になったであろう時間
				m_offense_end_time = GameParameter.GetInstance().QuestInfo.CaveStatusSetTime + m_cave_status.offenseSec;

				is_from_battle = true;
			}

			// 会長ギルド情報保存
			m_base_manager.GuildID = m_cave_status.guildId;

			// ステータス更新
			updateStatus();
			// After a battle the content stays closed. A non-null CaveOffenseResult marks a return
			// from an attack, so enemy search reopens with the cost flag false; otherwise the
			// defence screen reopens.
			if(is_from_battle){
				// 敵戦闘
				if(GameParameter.GetInstance().QuestInfo.CaveOffenseResult != null){
					MenuDigEnemySearch.Arg arg = new MenuDigEnemySearch.Arg(transform, false, m_offense_end_time);
					MenuDigEnemySearch enemy_search = MenuDigEnemySearch.Instantiate(arg,m_base_manager);
					enemy_search.OnFinished.AddListener((MenuDigEnemySearch.ResultType x) => {
						StartCoroutine(ReInitialize());
					} );
				}else{		// 防衛戦闘
					MenuDigExp def = MenuDigExp.Instansiate(m_base_manager,m_cave_status);
					def.OnFinished.AddListener((MenuDigExp.ResultType x) => {
						StartCoroutine(ReInitialize());
					} );
				}
			}else{
				// 演出終了
				setOpenForContents(true);

				// Only a fresh open reaches this branch, so the tutorial can start only when the
				// content opens directly.
				if (!Tutorial.TutorialManager.IsComplete(Tutorial.TutorialManager.Id.EXCAVATE)) {
					Tutorial.TutorialManager.Arg tutorial_arg = new Tutorial.TutorialManager.Arg();
					tutorial_arg.CompleteId = Tutorial.TutorialManager.Id.EXCAVATE;
					tutorial_arg.DemoId = "99019";		// 「発掘」
					tutorial_arg.DemoSubId = "S";
					tutorial_arg.SetDiableAllButton(true);
					
					Tutorial.TutorialManager.Instantiate(tutorial_arg);
				}
			}
			yield break;
		}

		/// <summary>
		/// Runs each time a sub-screen finishes: it always requests the status again, overwrites
		/// the cache and end time, then refreshes the labels and opens the content.
		/// </summary>
		System.Collections.IEnumerator ReInitialize()
		{
			// JSONの取得
			yield return m_base_manager.RequestCaveStatus(
				(bool success, ApiArrowCaveStatusReceive.JSONData received) => {
					if (!success) {
						DebugLog.Use9528("NetWorkError");	// 9528:ネットワークエラー
					}
					m_cave_status = received;
					// JSON保持
					GameParameter.GetInstance().QuestInfo.CaveStatus = received;
					// 攻撃不可能になったであろう時間
					m_offense_end_time = GameParameter.GetInstance().QuestInfo.CaveStatusSetTime + m_cave_status.offenseSec;
					
				});

			// ステータス更新
			updateStatus();
			setOpenForContents(true);
		}
		
		private void setOpenForContents(bool open)
		{
			m_animator_parameter_open = open;
			m_animator.SetBool("Open", open);
		}

		/*** Events ***/
		
		// 開く演出が終わった
		void onOpenEnd()
		{
		}
		
		// 閉じる演出が終わった
		void onCloseEnd()
		{
		}

		private void updateStatus()
		{
			// staminaの表示
			m_stamina_text.text = LocalizeTable.GetText("DIG_STAMINA_PARAM",m_cave_status.staminaCave,max_stamina);

			// 攻撃コストによって表示を変更
			if(m_cave_status.offenseCostMoney == 0){
				m_strike_obj.SetActive(true);
				m_strike_cost_obj.SetActive(false);
			}else{
				m_strike_obj.SetActive(false);
				m_strike_cost_obj.SetActive(true);
				m_attack_cost.text = LocalizeTable.GetText("DIG_STEAL_COST",m_cave_status.offenseCostMoney);
			}

			// Rebuilds the manager's dig info from scratch, with one DigInfo per defence entry. An
			// empty list only hides the panel and leaves earlier info in the manager.
			if(m_cave_status.defenseState.Count > 0){
				BaseManger.ClearDigInfomation();
				for(int i = 0;i < m_cave_status.defenseState.Count;i++){
					MenuDigBaseManger.DigInfo rand_info = new MenuDigBaseManger.DigInfo();
					rand_info = rand_info.SetInfomation(
						(MenuDigBaseManger.ExplorerType)m_cave_status.defenseState[i].kind,
						m_cave_status.defenseState[i].countDownSec,
						m_cave_status.defenseState[i].id,
						m_cave_status.defenseState[i].unitId);

					m_base_manager.SetDigInfomation(rand_info);
				}

				// Total slots equal units placed plus slots still free; 2 entries and a
				// defensePossible of 1 give 3.
				m_base_manager.MaxSpace = m_cave_status.defenseState.Count + m_cave_status.defensePossible;

				// If any entry's countdown has reached 0, the label shows completed; otherwise it
				// shows working.
				var find_obj = m_cave_status.defenseState.Find(p => p.countDownSec == 0);

				// 防衛部隊をクエストプレイヤーに渡す際に防衛タイマーが0になっていないかを判定
				if( find_obj != null && find_obj.countDownSec == 0){
					m_deffence_state.text = LocalizeTable.GetText("DIG_ACTION_COMPLETED");
				}else{
					m_deffence_state.text = LocalizeTable.GetText("DIG_ACTION_WORKING");
				}

				m_deffence_obj.SetActive(true);
			}else{
				m_deffence_obj.SetActive(false);
			}
		}
	}
}
