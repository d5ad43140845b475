/*
 * A UI window that requests a list of defending opponents through the base manager, shows their
 * rewards, cost and a countdown, and lets the player start a battle, refresh the list or close.
 * Instantiate loads the prefab and starts Initialize, which parents the window, runs the search
 * request, stores the response in the shared quest info, fills the view with UpdateState and then
 * calls OnResumeCacheScene. Showing and hiding go through the animator's Open flag, and onOpenEnd
 * and onCloseEnd react to the end of each animation. After a battle, OnResumeCacheScene reads the
 * battle result from the quest info and may run a reward choice, a reward request and a result
 * window before closing. Update counts down to the end time and forces a close when it passes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using Dalmeria.Arrow.Utility;
using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Menu.Teaming;

namespace Dalmeria.Arrow.Menu.Dig
{
	public class MenuDigEnemySearch : MonoBehaviour
	{
		[System.Serializable]
		public class Arg
		{
			[SerializeField]
			Transform m_parent;

			[SerializeField]
			bool		m_strike_flag;

			[SerializeField]
			long		m_strike_end_time;

			[SerializeField]
			OnFinishedEvent m_on_finished = new OnFinishedEvent();
			public Arg(Transform parent,bool strike,long sendtime)
			{
				Parent			= parent;
				StrikeFlag		= strike;
				EndTime			= sendtime;
			}

			public Transform Parent
			{
				get { return this.m_parent; }
				set { this.m_parent = value; }
			}

			public OnFinishedEvent OnFinished
			{
				get { return this.m_on_finished; }
				set { this.m_on_finished = value; }
			}

			public bool StrikeFlag
			{
				get { return this.m_strike_flag; }
				set { this.m_strike_flag = value; }
			}

			public long EndTime
			{
				get { return this.m_strike_end_time; }
				set { this.m_strike_end_time = value; }
			}
		}

		private const string FAILED_WINDOW_PREFAB_PATH	= "Menu/Dig/Prefabs/DigSubjugationFailedWnd";

		/// <summary>
		/// Result starts as CANCEL and becomes CLOSE through OnClose or the expiry dialog; OK is
		/// not assigned in this class.
		/// </summary>
		public enum ResultType
		{
			OK,
			CLOSE,
			CANCEL,
		}

		/// <summary>
		/// Last search response, read by UpdateState, SetEnemyContainer and OnBattleStart and also
		/// stored in QuestInfo.CaveOffenseSearch.
		/// </summary>
		ApiArrowCaveOffenseSearchReceive.JSONData			m_offense_receive;
		MenuDigBaseManger m_base_mnger;

		[SerializeField]
		Text					m_stamina_text;

		[SerializeField]
		Text					m_prize_coin;

		[SerializeField]
		Text					m_prize_exp;

		[SerializeField]
		Text					m_cost_research;

		[SerializeField]
		Text					m_possiblity_time;

		[SerializeField]
		Transform				m_set_enemy_container;

		[SerializeField]
		GameObject[]			m_strike_success;

		[SerializeField]
		Text[] m_used_stamina;

		[SerializeField]
		Animator m_animator;
		//エディタ用
		[SerializeField, HideInInspector]
		bool					m_animator_parameter_open;

		ResultType				m_result = ResultType.CANCEL;

		/// <summary>
		/// True only from onOpenEnd until the next setOpen, so OnClose is ignored while an
		/// animation plays.
		/// </summary>
		bool					m_text_display;

		/// <summary>
		/// Set while a battle is pending, or when a cached search exists at start, so
		/// OnResumeCacheScene knows to process a battle result.
		/// </summary>
		bool m_battle_status;

		List<GameObject>		m_enemy_list = new List<GameObject>();

		Arg m_arg;

		/// <summary>
		/// Lets onCloseEnd tell a closing animation that should destroy the window from one that
		/// only hides it during a battle.
		/// </summary>
		bool					m_request_destroy;

		/// <summary>
		/// Update does nothing until OnResumeCacheScene sets this.
		/// </summary>
		bool					m_is_updating;

		OnFinishedEvent			m_on_finished = new OnFinishedEvent();

		[System.Serializable]
		public class OnFinishedEvent : UnityEvent<ResultType> { }

		/// <summary>
		/// Returns at once while Initialize runs as a coroutine, so the window is not yet filled in
		/// when the caller receives it.
		/// </summary>
		public static MenuDigEnemySearch Instantiate(Arg arg,MenuDigBaseManger manager)
		{
			const string PREFAB_PATH = "Menu/Dig/Prefabs/DigSubjugation";

			GameObject	go		= Object.Instantiate(Resources.Load(PREFAB_PATH)) as GameObject;
			MenuDigEnemySearch	info	= go.GetComponent<MenuDigEnemySearch>();
			info.m_arg = arg;
			info.StartCoroutine(info.Initialize(ResidentUI2D.GetMainGameObject().transform,
												manager,
												arg.StrikeFlag));

			return info;
		}

		public ResultType Result
		{
			get { return this.m_result; }
			private set { this.m_result = value; }
		}

		public bool IsTextDisplay
		{
			get { return this.m_text_display; }
			set { this.m_text_display = value; }
		}

		public OnFinishedEvent OnFinished
		{
			get { return this.m_on_finished; }
			set { this.m_on_finished = value; }
		}

		/// <summary>
		/// count indexes defenseUsers of the last response. The window hides while the teaming menu
		/// is open; only a CANCEL result reopens it, otherwise m_battle_status stays true for
		/// OnResumeCacheScene.
		/// </summary>
		public void OnBattleStart(int count)
		{
			MenuTeamingManager teaming	= MenuTeamingManager.InstantiateDig(true,m_offense_receive.defenseUsers[count].battleId);
			CommonSE.PlayOK();
			m_battle_status = true;
			setOpen(false);
			teaming.OnFinished.AddListener(
				(result) =>
				{
					if(result == MenuTeamingManager.ResultType.CANCEL)
					{
						m_battle_status = false;
						setOpen(true);
					}
				}
			);
		}

		public void OnEnemyResearch()
		{
			CommonSE.PlayOK();
			StartCoroutine(ResearchEnemy());
		}

		/// <summary>
		/// Acts only once the open animation has finished; OnFinished and the destroy happen later
		/// in onCloseEnd.
		/// </summary>
		public void OnClose()
		{
			if(IsTextDisplay == true)
			{
				CommonSE.PlayCancel();
				Result = ResultType.CLOSE;
				requestDestroy();
			}
		}

		/// <summary>
		/// Reads and clears CaveOffenseResult so a result is handled once. A rewardFlag of 1 starts
		/// the reward choice and leaves the countdown stopped; otherwise, and when no battle was
		/// pending, the countdown in Update starts.
		/// </summary>
		public void OnResumeCacheScene()
		{
			if(m_battle_status == true)
			{
				m_battle_status = false;
				ApiArrowCaveOffenseEndReceive.JSONData end_result = GameParameter.GetInstance().QuestInfo.CaveOffenseResult;
				GameParameter.GetInstance().QuestInfo.CaveOffenseResult = null;
				if(end_result.rewardFlag == 1)
				{
					MenuDigStrikeReward reward = MenuDigStrikeReward.Instantiate(this.m_arg.Parent);
					reward.SetStatus(end_result.rewardMoneyNum,end_result.rewardExpItemNum);
					reward.OnFinished.AddListener(
						(result) =>
						{
							MenuDigBaseManger.ExplorerType etype = MenuDigBaseManger.ExplorerType.EXP_TYPE_COIN;
							// COIN on the reward window picks coins and any other result picks
							// experience, so a dismissed window still claims the experience
							// reward.
							if(result== MenuDigStrikeReward.ResultType.COIN)
							{
								etype = MenuDigBaseManger.ExplorerType.EXP_TYPE_COIN;
							}
							else
							{
								etype = MenuDigBaseManger.ExplorerType.EXP_TYPE_EXP;
							}
							StartCoroutine(SetRewardType(etype));
					}
					);
				}
				else
				{
					m_is_updating = true;
				}
				setOpen(true);
			}
			else
			{
				m_is_updating = true;
			}
		}

		public void Update()
		{
			if (m_is_updating == false)
			{
				return;
			}
			// With EndTime 1000 and a current time of 940, remaining is 60 seconds, formatted by
			// the manager; at 1000 or later the expiry branch runs.
			long remaining = m_arg.EndTime - TimeHelper.GetNowUnixTime();
			if (remaining > 0)
			{
				m_possiblity_time.text = LocalizeTable.GetText("DIG_OFENCE_MISSION_ENEMY_UPDATE_LIMIT_TIME") + m_base_mnger.UpdateTextState((int)remaining);
			}
			else
			{
				m_possiblity_time.text = LocalizeTable.GetText("DIG_OFENCE_MISSION_ENEMY_UPDATE_LIMIT_TIME") + m_base_mnger.UpdateTextState(0);
				// Disabling the component stops Update, so the failure dialog appears once, and
				// turning off raycasts keeps the window's buttons from being pressed beneath it.
				enabled = false;
				CanvasGroup group = GetComponentInChildren<CanvasGroup>();
				if (group != null)
				{
					group.blocksRaycasts = false;
				}
				MessageBox wnd = MessageBox.Instantiate(new MessageBox.Arg().SetFramePrefab((GameObject)Resources.Load(FAILED_WINDOW_PREFAB_PATH)));
				wnd.OnFinished.AddListener(
					(x) =>
					{
						Result = ResultType.CLOSE;
						//更新失敗なので終了
						requestDestroy();
					}
				);
			}
		}

		public void OnEnable() //UnityEngine 実行順序イベント
		{
			// Reapplies the stored Open state each time the component is enabled.
			if(m_animator != null)
			{
				m_animator.SetBool("Open",m_animator_parameter_open);
			}
		}

		IEnumerator Initialize(Transform parent,MenuDigBaseManger manager,bool flag)
		{
			setOpen(false);
			m_arg.Parent = parent.FindChild("Middle");
			transform.SetParent(m_arg.Parent,false);

			m_base_mnger = manager;

			// A search already stored in quest info means the scene is resuming after a battle, so
			// no new search is forced and battle status is set so the result is processed.
			if (GameParameter.GetInstance().QuestInfo.CaveOffenseSearch != null)
			{
				m_battle_status = true;
				flag = false;
			}

			bool is_success	= false;
			// The callback runs before this yield ends; is_success carries its outcome out. On
			// failure the coroutine stops and the window stays hidden.
			yield return m_base_mnger.RequestCaveOffenseSearch(flag,
																delegate(bool success,ApiArrowCaveOffenseSearchReceive.JSONData received)
																{
																	is_success = success;
																	if(success == false)
																	{
																		DebugLog.Use9528("NetWorkError",DebugLog.Level.INFO);
																	}
																	else
																	{
																		GameParameter.GetInstance().QuestInfo.EmployUnits = GameParameter.GetInstance().EmployUnits ?? new List<ApiArrowCommonReceive.JSONDataEmployUnits>();
																		m_offense_receive = received;
																		SetGpQuestInfoCaveOffense();
																	}

																	if(flag == true)
																	{
																		// A forced search restarts the ten-minute lifetime:
																		// a current time of 5000 gives EndTime 5600.
																		m_arg.EndTime = TimeHelper.GetNowUnixTime() + (10 * 60);
																	}
																}
																);
			if(is_success == false)
			{
				yield break;
			}
			UpdateState();
			setOpen(true);

			OnResumeCacheScene();
		}

		IEnumerator ResearchEnemy()
		{
			// Always forces a new search. The old entries are destroyed and the timer restarted
			// even when the request fails, so UpdateState then redraws from the previous response.
			yield return m_base_mnger.RequestCaveOffenseSearch(true,
																delegate(bool success,ApiArrowCaveOffenseSearchReceive.JSONData received)
																{
																	if(success == false)
																	{
																		DebugLog.Use9528("NetWorkError",DebugLog.Level.INFO);
																	}
																	else
																	{
																		GameParameter.GetInstance().QuestInfo.EmployUnits = GameParameter.GetInstance().EmployUnits ?? new List<ApiArrowCommonReceive.JSONDataEmployUnits>();
																		m_offense_receive = received;
																		SetGpQuestInfoCaveOffense();
																	}
																}
																);

			foreach (GameObject enemy in m_enemy_list)
			{
				Destroy(enemy);
			}
			m_enemy_list.Clear();
			m_arg.EndTime = TimeHelper.GetNowUnixTime() + (10 * 60);
			UpdateState();
		}

		IEnumerator SetRewardType(MenuDigBaseManger.ExplorerType reward)
		{
			yield return m_base_mnger.RequestCaveOffenseReward(reward,
																delegate(bool success,ApiArrowCaveOffenseRewardReceive.JSONData received)
																{
																	if(success == false)
																	{
																		DebugLog.Use9528("NetWorkError",DebugLog.Level.INFO);
																	}
																	else
																	{
																		// Maps the choice to 0 for coin and 1 for
																		// experience, which OpenReward uses to pick the
																		// amount shown.
																		int type = reward==MenuDigBaseManger.ExplorerType.EXP_TYPE_COIN?0:1;
																		StartCoroutine(OpenReward(received.moneyNum,received.expItemNum,received.gemNum,type));
																	}
																});
		}

		IEnumerator OpenReward(int money_num,int exp_num,int gem_num,int etype)
		{
			bool	on_ok			= false;
			// With money 500 and exp 3, etype 1 gives reward_num 3.
			int		reward_num		= etype == 0 ? money_num : exp_num;
			var wnd = MenuDigMissionResult.Instantiate(
					m_arg.Parent,
					reward_num,
					gem_num,
					etype,
					true
			);

			wnd.OnFinished.AddListener(
			(result) =>
			{
				if(result == MenuDigMissionResult.ResultType.OK)
				{
					on_ok = true;

					// Besides the server reward, the experience amount is added to GameParameter
					// as item idx.
					if(etype == 1)
					{
						////経験値の場合は書庫へ
						const int idx = 20220002;
						GameParameter.GetInstance().AddItem(idx,reward_num);
					}
				}
			});

			// Polls each frame until OK is chosen; any other result leaves this loop waiting.
			// OnClose then closes the window only if the text display is active.
			for(;;)
			{
				if(on_ok == true)
				{
					break;
				}
				yield return null;
			}

			OnClose();
		}

		void UpdateState()
		{
			m_cost_research.text = LocalizeTable.GetText("DIG_STEAL_COST", m_offense_receive.refreshMoney);
			m_prize_coin.text		= m_offense_receive.rewardMoneyNum.ToString();
			m_prize_exp.text		= m_offense_receive.rewardExpItemNum.ToString();
			m_stamina_text.text		= LocalizeTable.GetText("DIG_STAMINA_PARAM",m_offense_receive.staminaCave,30 );

			// Remaining seconds are clamped at zero so an expired list shows zero instead of a
			// negative time.
			long things_is_but = m_arg.EndTime-TimeHelper.GetNowUnixTime();
			if(things_is_but < 0)
			{
				things_is_but = 0;
			}
			m_possiblity_time.text = LocalizeTable.GetText("DIG_OFENCE_MISSION_ENEMY_UPDATE_LIMIT_TIME") + m_base_mnger.UpdateTextState((int)things_is_but);

			// Every marker is hidden first, then one is shown per opponent; opponents beyond the
			// number of markers are not shown.
			for(int cnt=0;cnt<m_strike_success.Length;cnt++)
			{
				m_strike_success[cnt].SetActive(false);
			}

			m_enemy_list.Clear();

			for(int j=0;j<m_offense_receive.defenseUsers.Count;j++)
			{
				if(m_strike_success.Length <= j)
				{
					break;
				}
				SetEnemyContainer(j);
				m_strike_success[j].SetActive(true);
				// An opponent can still be challenged if any unit has a nonzero hit point rate:
				// rates 0, 0, 40 stop at the third unit and show Subjugation. Reaching the last
				// unit with no survivor shows SubdueCompletion; with no units neither child
				// changes.
				for(int x=0;x<m_offense_receive.defenseUsers[j].defenseUnits.Count;x++)
				{
					if(m_offense_receive.defenseUsers[j].defenseUnits[x].hitPointRate != 0)//1人でも生き残ってる場合
					{
						m_strike_success[j].transform.FindChild("Subjugation").gameObject.SetActive(true);//まだ挑戦可能
						m_strike_success[j].transform.FindChild("SubdueCompletion").gameObject.SetActive(false);
						// m_used_stamina is indexed in step with m_strike_success.
						m_used_stamina[j].text = m_offense_receive.offenseCostStamina.ToString();
						break;
					}
					if(x == m_offense_receive.defenseUsers[j].defenseUnits.Count-1)//生き残ってなかった場合
					{
						m_strike_success[j].transform.FindChild("Subjugation").gameObject.SetActive(false);//もう挑戦できない
						m_strike_success[j].transform.FindChild("SubdueCompletion").gameObject.SetActive(true);
					}
				}
			}
		}

		void SetEnemyContainer(int counter)
		{
			// Each entry is tracked so ResearchEnemy can destroy it before a refresh.
			MenuDigEnemyInfo info = MenuDigEnemyInfo.Instantiate(m_set_enemy_container);
			m_enemy_list.Add(info.gameObject);
			info.SetSelfStatus(m_offense_receive.defenseUsers[counter]);
		}

		void SetGpQuestInfoCaveOffense()
		{
			GameParameter							param		= GameParameter.GetInstance();
			GameParameter.QuestInfoType				info		= param.QuestInfo;
			// Initialize checks this shared value to detect a resumed scene, and onCloseEnd clears
			// it.
			info.CaveOffenseSearch = m_offense_receive;
		}
		void requestDestroy()
		{
			m_request_destroy = true;

			setOpen(false);
		}

		/// <summary>
		/// Besides driving the animation, this blocks OnClose until onOpenEnd runs again.
		/// </summary>
		void setOpen(bool open)
		{
			m_animator_parameter_open = open;

			m_animator.SetBool("Open",open);
			IsTextDisplay = false;
		}

		void onOpenEnd()
		{
			IsTextDisplay = true;
		}

		/// <summary>
		/// Runs after the close animation; only after requestDestroy does it report Result to
		/// listeners, destroy the window and clear the cached search so the next window starts a
		/// fresh one. Destroy takes effect at the end of the frame, so the clearing line still
		/// runs.
		/// </summary>
		void onCloseEnd()
		{
			if(m_request_destroy == true)
			{
				//終了
				OnFinished.Invoke(Result);
				Destroy(gameObject);
				//放棄調査を初期化
				GameParameter.GetInstance().QuestInfo.CaveOffenseSearch = null;
			}
		}
	}
}
