/*
 * Shows a post-battle statistics window comparing the damage dealt by each unit on both sides.
 * Instantiate loads the prefab named by the Arg's frame type, stores the Arg, fills the player and
 * enemy slots, and parents the window under the front UI object when one exists. Both sides'
 * gauges share one maximum from GetTopDamage, so their lengths can be compared. An animation
 * drives opening and closing: OnOpenEnd enables input, OnClose starts the exit animation,
 * OnCloseEnd destroys the window, and OnDestroy reports the Result through OnFinished.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Battle;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Json;

namespace Dalmeria.Arrow.Menu.Result
{
	public class MenuResultStatistics : MonoBehaviour
	{
		[System.Serializable]
		public class Arg
		{
			[SerializeField]
			private string                                          m_frame_type =  "MenuResultStatistics";
			[SerializeField]
			private MenuResultStatistics.OnFinishedEvent            m_on_finished = new MenuResultStatistics.OnFinishedEvent();
			[SerializeField]
			private GameParameter.ResultInfoType                    m_result_info = new GameParameter.ResultInfoType();
			[SerializeField]
			private GameConstParameter.CampaignDataType             m_campaign_data = new GameConstParameter.CampaignDataType();
			[SerializeField]
			private List< ApiArrowUserInfoReceive.JSONDataUnits >   m_player_units = new List<ApiArrowUserInfoReceive.JSONDataUnits>();

			public Arg()
			{
			}

			/// <summary>
			/// The other fields keep their freshly created defaults; only the result info is
			/// replaced.
			/// </summary>
			public Arg( GameParameter.ResultInfoType result_info ) 
			{
				ResultInfo = result_info;
			}

			//---------------

			public string FrameType
			{
				private set{ m_frame_type = value; }
				get{ return m_frame_type; }
			}	
			public OnFinishedEvent OnFinished
			{
				set{ m_on_finished = value; }
				get{ return m_on_finished; }
			}
			public GameParameter.ResultInfoType ResultInfo
			{
				set{ m_result_info = value; }
				get{ return m_result_info; }
			}
			public GameConstParameter.CampaignDataType CampaignData
			{
				set{ m_campaign_data = value; }
				get{ return m_campaign_data; }
			}
			public List< ApiArrowUserInfoReceive.JSONDataUnits > PlayerUnits
			{
				private set{ m_player_units = value; }
				get{ return m_player_units;  }
			}

			//---------------

			public Arg SetFrameType( string frame_type )
			{
				FrameType = frame_type;
				return this;
			}
			public Arg AddOnFinished( UnityAction<ResultType> call )
			{
				OnFinished.AddListener( call );
				return this;
			}
		}

		//--------------------------------------------------------------------------
		// public.
		//--------------------------------------------------------------------------

		public enum ResultType
		{
			OK = 0,
			CLOSE,
			CANCEL,
		}

		//--------
		// Event.
		//--------
		
		[System.Serializable]
		public class OnFinishedEvent : UnityEngine.Events.UnityEvent< ResultType > { }

		//--------

		private const string m_prefab_dir = "Menu/Result/";

		//--------

		[SerializeField]
		private Arg m_arg = null;

		//--------------------------------------------------------------------------
		// private.
		//--------------------------------------------------------------------------
		
		[SerializeField]
		private bool m_is_frame_display = false;
		[SerializeField]
		private bool m_is_text_display = false;
		
		[SerializeField]
		private ResultType m_result = ResultType.CANCEL;

		[SerializeField]
		private Animator m_animator = null;

		//--------------------------------------------------------------------------
		// prefab - item.
		//--------------------------------------------------------------------------

		[SerializeField]
		private List< GameObject >				m_player_chara_list 	=	null;
		[SerializeField]
		private List< CharIcon >				m_pc_icon_list			=	null;
		[SerializeField]
		private List< MenuResultFillAmountGauge > 	m_pc_damage_list		=	null;
		[SerializeField]
		private List< Text >					m_pc_damage_text_list	=	null;
		[SerializeField]
		private List< GameObject >				m_enemy_chara_list		=	null;
		[SerializeField]
		private List< CharIcon >				m_ec_icon_list			=	null;
		[SerializeField]
		private List< MenuResultFillAmountGauge > 	m_ec_damage_list		=	null;
		[SerializeField]
		private List< Text >					m_ec_damage_text_list	=	null;

		//--------------------------------------------------------------------------
		// Private.
		//--------------------------------------------------------------------------

		private MenuResultStatistics() : base() {}

		//--------------------------------------------------------------------------
		// Public access.
		//--------------------------------------------------------------------------

		public string FrameType
		{ get{ return m_arg.FrameType; } }

		public MenuResultStatistics.OnFinishedEvent OnFinished
		{
			set{ m_arg.OnFinished = value; }
			get{ return m_arg.OnFinished; }
		}
		
		//--------
		
		public GameParameter.ResultInfoType ResultInfo
		{ 
			get{ return m_arg.ResultInfo; }
		}
		
		//--------
		
		public GameConstParameter.CampaignDataType CampaignData
		{ 
			get{ return m_arg.CampaignData; }
		}

		public List< ApiArrowUserInfoReceive.JSONDataUnits > PlayerUnits
		{
			get{ return m_arg.PlayerUnits; }
		}

		//--------
		
		public bool IsFrameDisplay
		{
			set { m_is_frame_display = value; }
			get { return m_is_frame_display; }
		}

		//--------
		
		public bool IsTextDisplay
		{
			set { m_is_text_display = value; }
			get { return m_is_text_display; }
		}

		//--------
		
		public ResultType Result
		{
			private set { m_result = value; }
			get { return m_result; }
		}
		
		//--------------------------------------------------------------------------
		// Controller.
		//--------------------------------------------------------------------------

		public static MenuResultStatistics Instantiate( MenuResultStatistics.Arg arg )
		{
			// The frame type picks the prefab under Menu/Result/, so each frame type needs a
			// prefab of that name carrying this component.
			string path = m_prefab_dir + arg.FrameType;
			MenuResultStatistics ret = ( Instantiate(Resources.Load(path)) as GameObject ).GetComponent<MenuResultStatistics>();
			// The Arg must be set before the fill calls, which read ResultInfo through it.
			ret.setArg( arg );
			ret.SetPlayerCharaData();
			ret.SetEnemyCharaData();
			
			GameObject obj = ResidentUI2D.GetFrontGameObject();

			// テスト用　常駐キャンバスが無い場合はシーンに表示する.
			if( obj )
			{
				ret.transform.SetParent( obj.transform, false );
			}
			
			return ret;
		}

		//--------

		public void SetPlayerCharaData()
		{
			List< GameObject >				charas		=	null;
			List< CharIcon >				icons		=	null;
			List< MenuResultFillAmountGauge > 	damageGauges	=	null;
			List< Text >					damageTexts	=	null;
			
			// On the attack side the player's units fill the pc slots; otherwise they fill the ec
			// slots, and SetEnemyCharaData takes the other set, so the two calls never write to
			// the same lists.
			if( BattleSystemManager.GetInstance().IsAttackSide() )
			{
				charas = m_player_chara_list;
				icons = m_pc_icon_list;
				damageGauges = m_pc_damage_list;
				damageTexts = m_pc_damage_text_list;
			}
			else
			{
				charas = m_enemy_chara_list;
				icons = m_ec_icon_list;
				damageGauges = m_ec_damage_list;
				damageTexts = m_ec_damage_text_list;
			}
			
			// 全部非表示.
			for( int i = 0; i < charas.Count; ++i )
			{
				charas[ i ].SetActive( false );
			}

			// 表示数.
			int count = ResultInfo.PlyayerCharas.Count;
			// Units beyond the slot count are dropped; for example 7 units and 5 slots show the
			// first 5.
			if( count > charas.Count ){ count = charas.Count; }
			
			// The maximum is taken over both sides, so each gauge shows damage relative to the
			// highest single unit in the battle.
			float topDamage = GetTopDamage();
			
			for( int i = 0; i < count; ++i )
			{
				charas[ i ].SetActive( true );
				
				// A unit not found in the user's own units keeps default data for its icon and
				// level.
				GameParameter.UserInfoType.UnitType unitData = new GameParameter.UserInfoType.UnitType();
				if( GameParameter.GetInstance().UserInfo.Units.ContainsKey( ResultInfo.PlyayerCharas[ i ].id ) )
				{
					unitData = GameParameter.GetInstance().UserInfo.Units[ ResultInfo.PlyayerCharas[ i ].id ];
				}
				
				int iconId = GameParameter.GetUnitIconID( ResultInfo.PlyayerCharas[ i ].id, unitData.EvolveLv, unitData.PromoteLv );
				
				icons[ i ].SetIcon( iconId, 0 );
				icons[ i ].IsActive		=	true;
				icons[ i ].IsDisplayRank=	false;		// ランク非表示
				icons[ i ].IsDisplayLv	=	true;
				icons[ i ].Lv			=	unitData.Level;

				damageGauges[ i ].AddActSmooth	=	true;
				damageGauges[ i ].DecActSmooth	=	false;
				// For example, a top damage of 3000 and a unit damage of 1200 set MaxValue to 3000
				// and Value to 1200; DisplayValue starts at 0, apart from Value.
				damageGauges[ i ].MaxValue 		=	topDamage;
				damageGauges[ i ].Value    		=	ResultInfo.PlyayerCharas[ i ].gave_damage;
				damageGauges[ i ].DisplayValue	=	0f;
				
				// Formatted with no decimal places.
				damageTexts[ i ].text = ResultInfo.PlyayerCharas[ i ].gave_damage.ToString( "0" );
			}
		}

		//--------

		public void SetEnemyCharaData()
		{
			List< GameObject >				charas		=	null;
			List< CharIcon >				icons		=	null;
			List< MenuResultFillAmountGauge > 	damageGauges	=	null;
			List< Text >					damageTexts	=	null;
			
			if( BattleSystemManager.GetInstance().IsAttackSide() )
			{
				charas = m_enemy_chara_list;
				icons = m_ec_icon_list;
				damageGauges = m_ec_damage_list;
				damageTexts = m_ec_damage_text_list;
			}
			else
			{
				charas = m_player_chara_list;
				icons = m_pc_icon_list;
				damageGauges = m_pc_damage_list;
				damageTexts = m_pc_damage_text_list;
			}

			// 全部非表示.
			for( int i = 0; i < charas.Count; ++i )
			{
				charas[ i ].SetActive( false );
			}
			
			// 表示数.
			int count = ResultInfo.EnemyCharas.Count;
			if( count > charas.Count ){ count = charas.Count; }

			float topDamage = GetTopDamage();

			for( int i = 0; i < count; ++i )
			{
				charas[ i ].SetActive( true );

				// Enemy evolve level, promote level and level come from the result info itself,
				// not from the user's units.
				int iconId = GameParameter.GetUnitIconID( ResultInfo.EnemyCharas[ i ].id, ResultInfo.EnemyCharas[ i ].evolveLv, ResultInfo.EnemyCharas[ i ].promoteLv );

				icons[ i ].SetIcon( iconId, 0 );
				icons[ i ].IsActive 		=	true;
				icons[ i ].IsDisplayRank	=	false;		// ランク非表示
				icons[ i ].IsDisplayLv		=	true;
				icons[ i ].Lv 				=	ResultInfo.EnemyCharas[ i ].level;
				
				damageGauges[ i ].AddActSmooth		=	true;
				damageGauges[ i ].DecActSmooth		=	false;
				damageGauges[ i ].MaxValue 			=	topDamage;
				damageGauges[ i ].Value    			=	ResultInfo.EnemyCharas[ i ].gave_damage;
				damageGauges[ i ].DisplayValue		=	0f;				

				damageTexts[ i ].text = ResultInfo.EnemyCharas[ i ].gave_damage.ToString( "0" );
			}
		}

		//--------

		public float GetTopDamage()
		{
			// Since it starts at 0, the result stays 0 when both lists are empty or no damage is
			// above 0.
			float ret = 0f;
			
			for( int i = 0; i < ResultInfo.PlyayerCharas.Count; ++i )
			{
				if( ret < ResultInfo.PlyayerCharas[ i ].gave_damage )
				{
					ret = ResultInfo.PlyayerCharas[ i ].gave_damage;
				}
			}
			
			for( int i = 0; i < ResultInfo.EnemyCharas.Count; ++i )
			{
				if( ret < ResultInfo.EnemyCharas[ i ].gave_damage )
				{
					ret = ResultInfo.EnemyCharas[ i ].gave_damage;
				}
			}

			return ret;
		}

		//--------

		public static void Destroy( MenuResultStatistics arg )
		{
			// Inside this class Destroy(this) binds to this overload, which destroys the whole
			// game object rather than only the component.
			Destroy( arg.gameObject );
		}
		
		//--------------------------------------------------------------------------
		// MonoBehaviour's methods.
		//--------------------------------------------------------------------------

		// 初回起動かつ非アクティブでもOnenableされる.
		public void Awake() 
		{
			// Input stays off until the opening animation calls OnOpenEnd.
			IsFrameDisplay = true;
			IsTextDisplay = false;
		}

		public void OnDestroy()
		{
			// Result is CLOSE after OnClose, otherwise the CANCEL default.
			OnFinished.Invoke( this.Result );
			IsFrameDisplay = false;
		}

		// 非アクティブならされない.
		private void Update()
		{
			if( IsFrameDisplay && IsTextDisplay )
			{
			}
		}

		//--------------------------------------------------------------------------
		// アニメ制御.
		//--------------------------------------------------------------------------
		
		// アニメから呼ばれる.
		public void OnOpenEnd()
		{
			// From here on, OnClose takes effect.
			IsTextDisplay = true;
		}

		// アニメから呼ばれる.
		public void OnCloseEnd()
		{
			// Ends in OnDestroy, which invokes OnFinished.
			Destroy( this );
		}

		//--------------------------------------------------------------------------

		public void OnClose()
		{
			// Ignored during the opening animation and after a fadeout has started, since both
			// leave text display off, so a second close cannot restart the exit.
			if( IsTextDisplay )
			{
				CommonSE.PlayCancel();

				this.Result = ResultType.CLOSE;
				startFadeout();
			}
		}

		//--------------------------------------------------------------------------
		// Private methods.
		//--------------------------------------------------------------------------

		private void setArg( Arg arg )
		{
			m_arg = arg;
		}

		//--------
		
		private void startFadeout()
		{
			m_animator.SetBool( "Exit", true );
			// Turning text display off makes later OnClose calls do nothing while the exit
			// animation plays.
			IsTextDisplay = false;
		}

		//--------------

		private int MakeIconID( int grade, int unit_id, int evo_rank )
		{
			// The grade goes to the third argument and evo_rank to the second, the order the fill
			// methods use for PromoteLv and EvolveLv.
			int ret = GameParameter.GetUnitIconID( unit_id, evo_rank, grade );
			
			return ret;
		}
	}
}
