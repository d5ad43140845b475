/*
 * Animates a unit's experience gain across one or more level-ups. Setup precomputes a list of
 * steps, each one gauge pass within a single level. StartAct arms the state machine, and Update
 * plays each step on the CharaStateGauge until END. IsEnd and GetLevel let the panel follow the
 * progress.
 */
using UnityEngine;
using System.Collections.Generic;

using Dalmeria.Arrow.Battle.Hud;

namespace Dalmeria.Arrow.Menu.Result
{
	// =====
	// MenuResultExpGauge
	// =====
	public class MenuResultExpGauge : MonoBehaviour
	{
		private enum State
		{
			WAIT,
			ACT_SET,
			ACT,
			END,

			NUM,
		}

		/// <summary>
		/// Experience values are relative to the start of the level, and next_need_exp is the size
		/// of that level's gauge.
		/// </summary>
		public class ExpActInfo
		{
			public int	level;
			public int	next_need_exp;
			public int	start_exp;
			public int	end_exp;
		}
		private List<ExpActInfo> m_exp_act_info_list = null;

		[SerializeField] CharaStateGauge m_chara_state_gauge = null;
		[SerializeField] GameObject	m_level_up = null;
		[SerializeField] GameObject m_gauge_up_effect_prefab = null;

		private int	m_unit_id;
		private int m_get_exp;

		private State m_state;
		private GameObject m_gauge_up_effect_obj = null;
		private Animator m_gauge_up_effect_canvas_animator = null;

		/// <summary>
		/// Index of the step being played. It reaches Count once every step is done.
		/// </summary>
		private int m_act_cnt = 0;
		
		/// <summary>
		/// Used for employed units. The list stays null, so StartAct goes straight to END and
		/// GetLevel returns 0.
		/// </summary>
		public void Setup()
		{
			m_chara_state_gauge.MaxValue = 1;
			m_chara_state_gauge.Value    = 0;
			m_chara_state_gauge.DisplayValue = 0;
		}

		public bool Setup(int unit_id, int get_exp, int team_level)
		{
			bool level_up = false;
			m_unit_id = unit_id;
			m_get_exp = get_exp;


			// ユーザーレベル上限値を取得
			int user_level_cap = GameConstParameter.GetInstance().UserLevel[team_level].LevelCap;


			// ユニットレベル情報取得
			GameParameter.UserInfoType.UnitType chara = GameParameter.GetInstance().UserInfo.Units[unit_id];
			int get_exp_total = get_exp;
			int now_level     = chara.Level;
			// The level table's Exp is cumulative, so subtracting the current level's threshold
			// leaves the progress inside this level.
			int now_exp       = chara.Exp - GameParameter.GetUnitLevelType(unit_id,now_level).Exp;


			bool is_end_sequence = true;
			m_exp_act_info_list = new List<ExpActInfo>();
			// Each pass adds one step, and at least one step is always added. For example, with
			// 100 per level, now_exp 80 and a gain of 150, the steps are 80→100, then 0→100, then
			// 0→30, ending two levels up. When the gain lands exactly on a threshold,
			// is_end_sequence is still true, so a 0→0 step at the new level is added.
			while (get_exp_total > 0 || is_end_sequence)
			{
				// レベルアップに必要な経験値
				var exp_info      = GameParameter.GetUnitLevelType(unit_id, now_level + 0);
				var exp_info_next = GameParameter.GetUnitLevelType(unit_id, now_level + 1);


				// 演出データ作成
				ExpActInfo data = new ExpActInfo();
				data.level = now_level;
				// A next level of 0 means there is no next row, so the unit is at max level. Its
				// step is an empty one-point gauge.
				if (exp_info_next.Level == 0)
				{
					// MAXLevel
					data.next_need_exp = 1;
					data.start_exp     = 0;
					data.end_exp       = 0;

					get_exp_total = 0;
					is_end_sequence = false;
				}
				else
				{
					data.next_need_exp = exp_info_next.Exp - exp_info.Exp;
					data.start_exp     = now_exp;
					data.end_exp       = now_exp + get_exp_total;

					if (data.end_exp >= data.next_need_exp)
					{
						// レベルアップ
						if (exp_info_next.Level > user_level_cap)
						{// ユーザーレベルを超えるので止める
							get_exp_total = 0;
							data.end_exp = data.next_need_exp - 1;

							is_end_sequence = false;
						}
						else
						{
							get_exp_total  = data.end_exp - data.next_need_exp;
							data.end_exp   = data.next_need_exp;
							now_exp = 0;

							level_up = true;
							now_level++;
						}
					}
					else
					{
						get_exp_total = 0;
						is_end_sequence = false;
					}
				}
				m_exp_act_info_list.Add(data);
			}

			// 最初のデータを見る
			m_chara_state_gauge.AddActSmooth = true;
			m_chara_state_gauge.DecActSmooth = false;
			m_chara_state_gauge.MaxValue     = m_exp_act_info_list[0].next_need_exp;
			m_chara_state_gauge.Value        = m_exp_act_info_list[0].start_exp;
			m_chara_state_gauge.DisplayValue = m_chara_state_gauge.Value;

			return level_up;
		}

		public void StartAct()
		{
			// A non-null list always holds at least one step, because the Setup loop adds one
			// before it can end.
			if (m_exp_act_info_list == null || (m_exp_act_info_list[0].end_exp - m_exp_act_info_list[0].start_exp) <= 0)
			{
				m_state = State.END;
			}
			else
			{
				m_act_cnt = 0;
				m_state = State.ACT_SET;
			}
		}

		public int GetLevel()
		{
			if (m_exp_act_info_list == null || m_exp_act_info_list.Count <= 0)
			{
				return 0;
			}

			// After the last step, m_act_cnt equals Count, so the final level is reported.
			if (m_act_cnt >= m_exp_act_info_list.Count)
			{
				return m_exp_act_info_list[m_exp_act_info_list.Count-1].level;
			}

			return m_exp_act_info_list[m_act_cnt].level;
		}

		// 演出自体が終了しているか返す
		public bool IsEnd()
		{
			return (m_state == State.END) ? true : false;
		}

		private void Awake()
		{
			m_level_up.SetActive(false);
		}

		void Start()
		{
			// The effect is created in Start, and the ACT states depend on it.
			m_gauge_up_effect_obj = (GameObject)GameObject.Instantiate( m_gauge_up_effect_prefab );
			m_gauge_up_effect_canvas_animator = m_gauge_up_effect_obj.GetComponent<Animator>();

			// 経験値ゲージの親オブジェクトにぶら下げる
			m_gauge_up_effect_obj.transform.SetParent( m_chara_state_gauge.transform , false );

			m_gauge_up_effect_obj.SetActive(false);
		}

		private void Update()
		{
			switch( m_state )
			{
			case State.WAIT:
			{
			}
			break;

			// 演出開始セット
			case State.ACT_SET:
			{
				// Value becomes the step's end point while DisplayValue restarts at its start
				// point. ACT then waits for the display to catch up.
				m_chara_state_gauge.MaxValue     = m_exp_act_info_list[m_act_cnt].next_need_exp;
				m_chara_state_gauge.Value        = m_exp_act_info_list[m_act_cnt].end_exp;
				m_chara_state_gauge.DisplayValue = m_exp_act_info_list[m_act_cnt].start_exp;
				
				// キャンバスのアニメーションを動かす
				m_gauge_up_effect_canvas_animator.enabled = true;
				m_gauge_up_effect_obj.SetActive(true);

				// エフェクトの位置の更新
				updateUpEffectPos();

				m_state = State.ACT;
			}
			break;

			// 演出実行
			case State.ACT:
			{
				// エフェクトの位置の更新
				updateUpEffectPos();

				if (m_chara_state_gauge.DisplayValue == m_chara_state_gauge.Value)
				{
					// レベルアップ表記演出
					if ( m_exp_act_info_list[m_act_cnt].end_exp == m_exp_act_info_list[m_act_cnt].next_need_exp )
					{
						m_level_up.SetActive(false);
						m_level_up.SetActive(true);
					}

					// 演出が終わったら次の演出が必要かチェック
					m_act_cnt++;
					if (m_exp_act_info_list.Count > m_act_cnt)
					{
						m_state = State.ACT_SET;
					}
					else
					{
						m_gauge_up_effect_obj.SetActive(false);
						m_state = State.END;
					}
				}
			}
			break;

			case State.END:
				// 終了。Viewから呼んでもらうのを待つ
				break;
			}
		}

		private void updateUpEffectPos()
		{
			// The effect is a child of the gauge, and its x is set to the gauge's width while its
			// y is kept.
			Vector2 gauge_size = m_chara_state_gauge.GetComponent<RectTransform>().sizeDelta;

			m_gauge_up_effect_obj.GetComponent<RectTransform> ().localPosition =
				new Vector2(gauge_size.x , m_gauge_up_effect_obj.GetComponent<RectTransform> ().localPosition.y );
		}
	}
}
