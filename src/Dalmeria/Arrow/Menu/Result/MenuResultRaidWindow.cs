/*
 * Shows the result of a raid battle skip: it creates the window from a prefab, sends a battle/skip
 * request for the current quest, and once the reply arrives fills the window with per-drop item
 * panels, bonus items, team experience and coins. Update runs a phase machine that waits for the
 * BaseWindow to become available and for the network reply. It then shows a team level-up popup
 * and a special-shop notice when they apply, waiting for each popup to close before going on. OnOK
 * ends the window by invoking OnFinished and closing the BaseWindow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Result
{
	[RequireComponent(typeof(Dalmeria.Arrow.Utility.UI.BaseWindow))]
	public class MenuResultRaidWindow : MonoBehaviour
	{
		private const string PATH = "Menu/Result/MenuResultRaidWindow";

		//------------------------------------------------		
		
		[SerializeField]
		private GameObject m_loaing_icon = null;
		[SerializeField]
		private GameObject m_main_panel = null;

		[SerializeField]
		private GameObject m_user_info = null;
		[SerializeField]
		private MenuResultAvatar m_result_avatar = null;
		[SerializeField]
		private UnityEngine.UI.Text m_team_exp = null;
		[SerializeField]
		private UnityEngine.UI.Text m_team_money = null;

		[SerializeField]
		private GameObject m_item_root_panel = null;
		[SerializeField]
		private GameObject m_result_item_icon_prefab = null;
		[SerializeField]
		private float m_result_item_icon_scale = 0f;


		//------------------------------------------------



		public OnFinishedEvent OnFinished
		{
			set { m_on_finished = value; }
			get { return m_on_finished; }
		}
		
		//------------------------------------------------
		public static MenuResultRaidWindow Instantiate( int raid_num )
		{
			// The prefab is loaded from PATH and must carry this component; Awake has already
			// hidden the main panel by the time init runs.
			MenuResultRaidWindow ui = ( Instantiate(Resources.Load(PATH)) as GameObject ).GetComponent<MenuResultRaidWindow>();

			// When no front UI object exists, the window stays at the scene root.
			if( ResidentUI2D.GetFrontGameObject() )
			{
				ui.transform.SetParent( ResidentUI2D.GetFrontGameObject().transform, false );
			}
			
			// init stores the level before the skip and starts the request; Start, which fetches
			// the BaseWindow, runs later but before the first Update reads it.
			ui.init( raid_num );
			
			return ui;
		}

		public void OnOK()
		{
			// Setting CLOSE leaves Update idle, so no phase step runs while the window closes.
			m_phase = Phase.CLOSE;
			
			OnFinished.Invoke();
			CommonSE.PlayOK();

			gameObject.GetComponent<Dalmeria.Arrow.Utility.UI.BaseWindow>().OnClose();
		}


		//------------------------------------------------		
		
		void Awake() 
		{
			// The main panel stays hidden until setupWindow shows it after a successful reply.
			m_main_panel.SetActive( false );
		}

		void Start () 
		{
			m_base_window = GetComponent<BaseWindow>();
		}
		
		void Update () 
		{
			// The phase starts as NONE, which has no case, so nothing happens until init sets
			// OPEN.
			switch( m_phase )
			{
				case Phase.OPEN:
				{
					if( m_base_window.IsAvailable )
					{
						m_common_sub_phase = CommonSubPhase.TEAM_LEVEL_UP_CHECK;
						// The level-up check is queued here but only runs in OPEN_END, so it runs
						// after the reply has arrived.
						m_phase = Phase.NET_WAIT;
					}
				}
				break;
				case Phase.NET_WAIT:
				{
					if( m_net_finish )
					{
						m_phase = Phase.OPEN_END;
					}
				}
				break;
				case Phase.OPEN_END:
				{
					switch( m_common_sub_phase )
					{
						case CommonSubPhase.TEAM_LEVEL_UP_CHECK:
						{
							int now_level = GameParameter.GetInstance().UserInfo.TeamLevel;

							// A level-up popup only shows when the new level is within the cap and
							// above the level saved in init; for example old 9, now 10, cap 100
							// shows a popup from 9 to 10, while an equal level or a level over the
							// cap skips straight to END.
							if( now_level <= GameParameter.GetInstance().UserLevelCap )
							{
								if( now_level > m_old_team_level )
								{
									MenuUserInfoTeamLevelUp ui = MenuUserInfoTeamLevelUp.Instantiate( now_level, m_old_team_level );

									// The popup's close callback is the only way out of the WAIT
									// sub-phase, which does nothing on its own.
									ui.OnClosed.AddListener( 
										() => {
											m_common_sub_phase = CommonSubPhase.TEAM_LEVEL_UP_END;
										}
									);

									m_common_sub_phase = CommonSubPhase.TEAM_LEVEL_UP_WAIT;
								}
								else
								{
									m_common_sub_phase = CommonSubPhase.TEAM_LEVEL_UP_END;
								}
							}
							else
							{
								m_common_sub_phase = CommonSubPhase.TEAM_LEVEL_UP_END;
							}

							// The avatar level is set on the check frame in every branch, before
							// any popup closes.
							m_result_avatar.SetLevel( now_level );
						}
						break;
						case CommonSubPhase.TEAM_LEVEL_UP_WAIT:
						{
						}
						break;
						case CommonSubPhase.TEAM_LEVEL_UP_END:
						{
							m_common_sub_phase = CommonSubPhase.RARE_SHOP_WINDOW_CHECK;
						}
						break;
						case CommonSubPhase.RARE_SHOP_WINDOW_CHECK:
						{
							// The notice needs flag 1 and kind 2 or 6; the kind picks the
							// localized text key, and any other kind skips the notice.
							if( GameParameter.GetInstance().UserInfo.SpecialShopEffectFlag == 1 )
							{
								if( GameParameter.GetInstance().UserInfo.SpecialShopKind == 2 || GameParameter.GetInstance().UserInfo.SpecialShopKind == 6 ) // 2:Rare Shop, 6: Premium Shop
								{
									string path = ( GameParameter.GetInstance().UserInfo.SpecialShopKind == 2 ) ? "RARE_SHOP_OPEN" : "PREMIUM_SHOP_OPEN";

									AudioManager.PlaySECommon( "MENU_ATTENTION", 0f );
									MessageBox ui = MessageBox.Instantiate( new MessageBox.Arg(LocalizeTable.GetText(path)).SetFrameType("BasicOk").SetCancelable(false) );
									ui.OnFinished.AddListener ( 
										(r) => 
										{
											// Only an OK result advances; the box is made
											// non-cancelable, and any other result would leave the
											// sub-phase waiting.
											if( r == MessageBox.ResultType.OK )
											{
												m_common_sub_phase = CommonSubPhase.RARE_SHOP_WINDOW_END;
											}
										}
									);
									m_common_sub_phase = CommonSubPhase.RARE_SHOP_WINDOW_WAIT;
								}
								else
								{
									m_common_sub_phase = CommonSubPhase.RARE_SHOP_WINDOW_END;
								}
							}
							else
							{
								m_common_sub_phase = CommonSubPhase.RARE_SHOP_WINDOW_END;
							}
						}
						break;
						case CommonSubPhase.RARE_SHOP_WINDOW_WAIT:
						{
						}
						break;
						case CommonSubPhase.RARE_SHOP_WINDOW_END:
						{
							// SUB passes straight to WAIT, where the window idles until OnOK.
							m_phase = Phase.SUB;
						}
						break;
					}
				}
				break;
				case Phase.SUB:
				{
					m_phase = Phase.WAIT;
				}
				break;
				case Phase.WAIT:
				{
				}
				break;
				case Phase.CLOSE:
				{
				}
				break;
			}
		}

		void OnDestroy()
		{
		}

		//------------------------------------------------

		private void init( int raid_num )
		{
			// Saved before the request so the level-up check has a level to compare against.
			m_old_team_level = GameParameter.GetInstance().UserInfo.TeamLevel;
			m_net_finish = false;
			// The coroutine only registers callbacks and ends at once; the reply arrives through
			// those callbacks.
			StartCoroutine( procSyncBattleSkip( raid_num ) );
			m_phase = Phase.OPEN;
		}

		private void setupWindow()
		{
			m_main_panel.SetActive( true );

			// ドロップ情報格納
			List< Dictionary<int, int> > item_list = new List< Dictionary<int, int> >();

			// Each drop entry becomes one dictionary that sums counts per item id; for example
			// items (5,2), (5,3), (7,1) become {5:5, 7:1}.
			for( int i = 0; i < m_receive.drops.Count; ++i )
			{
				Dictionary<int, int> item_dic = new Dictionary<int, int>();
				
				for( int j = 0; j < m_receive.drops[ i ].items.Count; ++j )
				{
					if( item_dic.ContainsKey( m_receive.drops[ i ].items[ j ].id ) )
					{
						item_dic[ m_receive.drops[ i ].items[ j ].id ] = ( m_receive.drops[ i ].items[ j ].num + item_dic[ m_receive.drops[ i ].items[ j ].id ] );
					}
					else
					{
						item_dic.Add( m_receive.drops[ i ].items[ j ].id, m_receive.drops[ i ].items[ j ].num );
					}
				}
				
				item_list.Add( item_dic );
			}

			// 表示設定
			Transform trs = m_item_root_panel.transform;

			for( int i = 0; i < item_list.Count; ++i )
			{
				// Titles are numbered from 1, and a drop with no items gets an empty-message line
				// instead of a panel.
				MenuResultRaidItemTitle.CreateTitleDrop( trs, i + 1 );

				Dictionary<int, int> dic = item_list[ i ];

				if( dic.Count > 0 )
				{
					int[] ids  = new int[ dic.Count ];
					int[] nums = new int[ dic.Count ];
					
					// Keys and Values of one dictionary enumerate in the same order, so ids[k] and
					// nums[k] stay paired.
					dic.Keys  .CopyTo( ids,  0 );
					dic.Values.CopyTo( nums, 0 );

					MenuResultRaidItemPanel.CreateItemPanel( trs, gameObject, ids, nums, m_result_item_icon_prefab, m_result_item_icon_scale, false );
				}
				else
				{
					MenuResultRaidItemEmptyMessage.CreateEmptyMessage( trs );
				}
			}
			
			MenuResultRaidItemTitle.CreateTitleBonus( trs );

			// Bonus items are not merged by id; each entry is passed as it comes, and the final
			// argument is true here rather than false as for drops.
			if( m_receive.bonusItems.Count > 0 )
			{
				int[] ids  = new int[ m_receive.bonusItems.Count ];
				int[] nums = new int[ m_receive.bonusItems.Count ];
				
				for( int i = 0; i < m_receive.bonusItems.Count; ++i )
				{
					ids [ i ] = m_receive.bonusItems[ i ].id;
					nums[ i ] = m_receive.bonusItems[ i ].num;
				}

				MenuResultRaidItemPanel.CreateItemPanel( trs, gameObject, ids, nums, m_result_item_icon_prefab, m_result_item_icon_scale, true );
			}
			else
			{
				MenuResultRaidItemEmptyMessage.CreateEmptyMessage( trs );
			}

			// The index comes from the item root's child count, so once the titles and panels
			// above are added, the user info moves to the last position when it shares that
			// parent.
			m_user_info.transform.SetSiblingIndex( trs.childCount - 1 );

			m_team_exp	.text = LocalizeTable.GetText( "QUEST_RESULT_ADD_EXP_POINTS", 	m_receive.teamExpSum );
			m_team_money.text = LocalizeTable.GetText( "QUEST_RESULT_GET_COIN", 		m_receive.moneySum );
			
			m_user_info.SetActive( true );
			
			// The loading icon is hidden only once the window has been filled.
			m_loaing_icon.SetActive( false );
		}

		//------------------------------------------------

		private IEnumerator procSyncBattleSkip( int raid_num )
		{
			ApiArrowBattleSkipSend.JSONData send = new ApiArrowBattleSkipSend.JSONData();
			m_receive = new ApiArrowBattleSkipReceive.JSONData();

			send.battleId = GameParameter.GetInstance().QuestInfo.QuestId;
			send.num      = raid_num;
			
			HTTPConnection con = HTTPConnection.Run( "battle/skip", send, m_receive );
			
			con.OnSuccess.AddListener( 
				( x ) => 
				{
					// The flag is set before setupWindow fills the window; Update moves on from
					// NET_WAIT on its next run.
					m_net_finish = true;
					setupWindow();
				}
			);
			
			con.OnError  .AddListener( 
				( x ) => 
				{
					DebugLog.Use1081( "battle/skip OnError", DebugLog.Level.INFO );
					// On error the whole window is destroyed without invoking OnFinished.
					GameObject.Destroy( gameObject );
				}
			);
			
			yield break;
		}

		//------------------------------------------------

		private Phase m_phase = Phase.NONE;
		private enum Phase
		{
			OPEN,
			NET_WAIT,
			OPEN_END,
			SUB,
			WAIT,
			CLOSE,
			/// <summary>
			/// NONE is the state before init and has no case in Update.
			/// </summary>
			NONE = -1,
		}

		//------------------------------------------------
		
		public class OnFinishedEvent : UnityEngine.Events.UnityEvent { }
		private OnFinishedEvent m_on_finished = new OnFinishedEvent();
		
		private BaseWindow					m_base_window	=  	null;
		/// <summary>
		/// Filled by the HTTP request and read by setupWindow.
		/// </summary>
		private ApiArrowBattleSkipReceive.JSONData	m_receive = null;
		private bool						m_net_finish	=	false;
		private int							m_old_team_level = 	1;

		//------------------------------------------------
		
		private enum CommonSubPhase
		{
			TEAM_LEVEL_UP_CHECK = 0,
			TEAM_LEVEL_UP_WAIT,
			TEAM_LEVEL_UP_END,

			RARE_SHOP_WINDOW_CHECK,
			RARE_SHOP_WINDOW_WAIT,
			RARE_SHOP_WINDOW_END,

			NONE = -1,
		}
		private CommonSubPhase m_common_sub_phase = CommonSubPhase.NONE;
	}
}
