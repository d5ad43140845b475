/*
 * Builds one character panel of the result screen. It loads a prefab from Resources by frame type,
 * stores the Arg, and fills the unit icon and experience gauge from GameParameter. After that,
 * Update keeps the icon level in step with the gauge animation. When the object is destroyed,
 * OnFinished fires with Result, which carries the listeners registered on the Arg.
 */
using UnityEngine;
using System.Collections.Generic;

using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Battle.Hud;

// =====
// MenuResultCharaInfo
// =====
namespace Dalmeria.Arrow.Menu.Result
{
	public class MenuResultCharaInfo : MonoBehaviour
	{
		/// <summary>
		/// With the default FrameType the loaded path is "Menu/Result/MenuResultCharaInfo".
		/// </summary>
		private const string m_prefab_dir = "Menu/Result/";


		[SerializeField] Arg m_arg = null;
		public int CharaID   { get { return m_arg.CharaID; } }
		public int CharaExp  { get { return m_arg.CharaExp; } }
		public bool CharaActive { get { return m_arg.CharaActive; } }
		public string FrameType { get { return m_arg.FrameType; } }
		/// <summary>
		/// Reads and writes the Arg's event, so listeners added with Arg.AddOnFinished before
		/// Instantiate are the ones fired in OnDestroy.
		/// </summary>
		public OnFinishedEvent OnFinished { get { return m_arg.OnFinished; } set { m_arg.OnFinished = value; } }

		[SerializeField] ResultType m_result = ResultType.CANCEL;
		public ResultType Result
		{
			get
			{
				return m_result;
			}
			private set
			{
				m_result = value;
			}
		}

		public List<ApiArrowUserInfoReceive.JSONDataUnits> Units
		{
			get
			{
				return m_arg.Units;
			}
			set
			{
				m_arg.Units = value;
			}
		}

		[SerializeField] Animator m_animator = null;
		[SerializeField] CharBattleIcon m_chara_icon = null;
		[SerializeField] MenuResultExpGauge m_get_exp_gauge = null;
		[SerializeField] UnityEngine.UI.Text m_get_exp_text = null;

		private bool m_level_up = false;

		// Create/Destroy & Arg Helper
		private MenuResultCharaInfo() {}
		/// <summary>
		/// setArg must run before setCharaData, because every value setCharaData reads comes
		/// through m_arg.
		/// </summary>
		public static MenuResultCharaInfo Instantiate(Arg arg)
		{
			string path = m_prefab_dir + arg.FrameType;
			MenuResultCharaInfo instance = ((GameObject)UnityEngine.Object.Instantiate( Resources.Load(path) )).GetComponent<MenuResultCharaInfo>();

			instance.setArg(arg);
			instance.setCharaData();

			return instance;
		}

		// 経験値演出 開始
		public void StartExpAct()
		{
			m_get_exp_gauge.StartAct();
		}

		// 今回取得した分でレベルアップしているか返す
		public bool IsLevelUp()
		{
			return m_level_up;
		}

		// 経験値ゲージの動作が終了しているか返す
		public bool IsExpGaugeEnd()
		{
			return m_get_exp_gauge.IsEnd();
		}
		
		// 破棄する
		public static void Destroy(MenuResultCharaInfo arg)
		{
			// Destroys the whole GameObject, not just this component.
			Destroy(arg.gameObject);
		}

		// System
		public void Awake()
		{
		}

		public void OnDestroy()
		{
			OnFinished.Invoke(this.Result);
		}

		void Update()
		{
			// ゲージ用の更新も担当する
			if(m_arg.Employ)
			{
				m_chara_icon.Lv = m_arg.Level;
			}
			else
			{
				m_chara_icon.Lv = m_get_exp_gauge.GetLevel();
			}
		}

		// Animator View
		public void OnOpenEnd()
		{
		}

		// 閉じ切る時に呼ばれ、戻り値を渡して終わる
		public void OnCloseEnd()
		{
			// Inside this class, Destroy(this) binds to the static Destroy above, so the whole
			// GameObject goes and OnDestroy reports Result.
			Destroy(this);
		}

		// Private process
		void setArg(Arg arg)
		{
			m_arg = arg;
		}

		void setCharaData()
		{
			// ユニット情報
			var emp_unit = new GameParameter.UserInfoType.UnitType();
			// A unit that is not in user info keeps a default UnitType, so its icon id and level
			// come from that type's default values.
			if (GameParameter.GetInstance().UserInfo.Units.ContainsKey(this.CharaID))
			{
				emp_unit = GameParameter.GetInstance().UserInfo.Units[this.CharaID];
			}

			int chara_icon_id = GameParameter.GetUnitIconID(this.CharaID, emp_unit.EvolveLv,emp_unit.PromoteLv);
			m_chara_icon.IconId        = chara_icon_id;
			m_chara_icon.IsActive      = CharaActive;
			m_chara_icon.IsDisplayRank = true;
			m_chara_icon.IsDisplayLv   = true;
			m_chara_icon.Lv            = emp_unit.Level;


			// 経験値ゲージ情報
			if (m_arg.Employ)
			{
				m_get_exp_gauge.Setup();
			}
			else
			{
				m_level_up = m_get_exp_gauge.Setup(m_arg.CharaID, m_arg.CharaExp,m_arg.TeamLevel);
			}

			m_get_exp_text.text = Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText( "QUEST_RESULT_ADD_EXP", CharaExp);

			setGaugeData();
		}

		private void setGaugeData()
		{
			// Life and cosmo gauges appear only when requested, and are filled only for cave and
			// crusade battles.
			if(m_arg.IsGauge == false)
			{
				m_chara_icon.IsDisplayGauge = false;
				return;
			}

			if( GameParameter.GetInstance().ResultInfo.BattleType == Dalmeria.Arrow.Battle.BattleSystemManager.SystemType.CAVE )
			{
				var list = GameParameter.GetInstance().QuestInfo.CaveOffenseResult.userUnits;
				// Any non-empty list turns the gauges on. Values are written only for the entry
				// whose id matches this character, with hitPointRate and skillPoint read on a 0 to
				// 100 scale.
				for(int i=0; i<list.Count; i++)
				{
					m_chara_icon.IsDisplayGauge = true;
					if(list[i].id == CharaID)
					{
						// ゲージ１００％基準
						m_chara_icon.LifeGauge.MaxValue	  = 100;
						m_chara_icon.LifeGauge.Value	  = list[i].hitPointRate;

						m_chara_icon.CosmoGauge.MaxValue  = 100;
						m_chara_icon.CosmoGauge.Value     = list[i].skillPoint;
					}
				}
			}
			else if( GameParameter.GetInstance().ResultInfo.BattleType == Dalmeria.Arrow.Battle.BattleSystemManager.SystemType.CRUSADE )
			{
				var crusade_list = GameParameter.GetInstance().QuestInfo.CrusadeStatus.userUnits;
				for(int i=0; i<crusade_list.Count; i++)
				{
					m_chara_icon.IsDisplayGauge = true;
					if(crusade_list[i].id == CharaID)
					{
						// ゲージ１００％基準
						m_chara_icon.LifeGauge.MaxValue	  = 100;
						m_chara_icon.LifeGauge.Value	  = crusade_list[i].hitPointRate;

						m_chara_icon.CosmoGauge.MaxValue  = 100;
						m_chara_icon.CosmoGauge.Value     = crusade_list[i].skillPoint;
					}
				}
			}
		}

		// Inner Class
		[System.Serializable]
		public class Arg
		{
			[UnityEngine.SerializeField] int m_chara_id = 0;
			public int CharaID { get { return m_chara_id; } private set { m_chara_id = value; } }

			[UnityEngine.SerializeField] int m_chara_exp = 0;
			public int CharaExp { get { return m_chara_exp; } private set { m_chara_exp = value; } }

			[UnityEngine.SerializeField] bool m_chara_active = false;
			public bool CharaActive { get { return m_chara_active; } private set { m_chara_active = value; } }

			/// <summary>
			/// Unlike the serialized fields, Employ, TeamLevel and Level are plain private fields,
			/// set only through the constructor or their setters.
			/// </summary>
			private bool m_employ = false;
			public bool Employ { get { return m_employ; } private set { m_employ = value; } }

			[UnityEngine.SerializeField] string m_frame_type = "MenuResultCharaInfo";
			public string FrameType { get { return m_frame_type; } private set { m_frame_type = value; } }

			[UnityEngine.SerializeField] OnFinishedEvent m_on_finished = new OnFinishedEvent();
			public OnFinishedEvent OnFinished { get { return m_on_finished; } set { m_on_finished = value; } }

			[UnityEngine.SerializeField] List<ApiArrowUserInfoReceive.JSONDataUnits> m_units = new List<ApiArrowUserInfoReceive.JSONDataUnits>();
			public List<ApiArrowUserInfoReceive.JSONDataUnits> Units { get { return m_units; } set { m_units = value; } }

			[UnityEngine.SerializeField] int m_chara_index = 0;
			public int CharaIndex { get { return m_chara_index; } set { m_chara_index = value; } }

			[UnityEngine.SerializeField] bool m_is_gauge = false;
			public bool IsGauge { get { return m_is_gauge; } set { m_is_gauge = value; } }

			private int m_team_level = 0;
			public int TeamLevel { get { return m_team_level; } set { m_team_level = value; } }

			private int m_level = 0;
			public int Level { get { return m_level; } set{ m_level = value; } }


			/// <summary>
			/// index is stored only as CharaIndex. team_level feeds the level cap in the gauge
			/// setup, and level is shown directly for employed units.
			/// </summary>
			public Arg(int index, int chara_id, int exp, bool active, bool employ, bool is_gauge, int team_level,int level)
			{
				CharaIndex  = index;
				CharaID     = chara_id;
				CharaExp    = exp;
				CharaActive = active;
				Employ      = employ;
				IsGauge     = is_gauge;
				TeamLevel   = team_level;
				Level		= level;
			}
			/// <summary>
			/// Both helpers return this so they can be chained onto the constructor.
			/// </summary>
			public Arg SetFrameType(string frame_type)	{ FrameType = frame_type; return this; }
			public Arg AddOnFinished(UnityEngine.Events.UnityAction<ResultType> call) { OnFinished.AddListener(call); return this; }
		}

		[System.Serializable]
		public class OnFinishedEvent : UnityEngine.Events.UnityEvent<ResultType> { }
		public enum ResultType
		{
			OK,
			CLOSE,
			CANCEL,
		};
	}
}
