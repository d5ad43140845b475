using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Network;

namespace Dalmeria.Arrow.Menu.Unit
{
	/// <summary>
	/// メインキャラインフォ: an owned unit's info (MenuUnitInfo: name, rank, grade, level, power, card), its six
	/// equipment slots (each opens the equipment window), the EXP item panel and the grade-up and rank-up. The list item
	/// that opened it polls FlagEquip and FlagClose.
	/// </summary>
	public class MenuUnitInfoMain : MonoBehaviour
	{
		private const string PREFAB_PATH = "Menu/Unit/Prefabs/MenuUnitInfoMain";

		/// <summary>Equipment slots of a unit.</summary>
		public const int EQUIP_NUM = 6;

		/// <summary>Seconds the grade-up and rank-up popups wait (their jingle) before they show.</summary>
		private const float QUALITY_UP_WAIT = 0.5f;

		/// <summary>
		/// 表示パラメータ.
		/// </summary>
		public class Arg
		{
			public Arg(RectTransform parent, int unit_id, GameObject parent_object, bool tutorial)
			{
				Parent = parent;
				UnitId = unit_id;
				ParentObject = parent_object;
				Tutorial = tutorial;
			}

			public RectTransform Parent { get; private set; }
			public int UnitId { get; set; }
			/// <summary>The list that opened the info.</summary>
			public GameObject ParentObject { get; private set; }
			/// <summary>Passed to the equipment slots (beginners' equipment tutorial).</summary>
			public bool Tutorial { get; private set; }
		}

		[SerializeField]
		private RectTransform m_info_root;

		[SerializeField]
		private RectTransform[] m_equip_root = new RectTransform[EQUIP_NUM];

		[SerializeField]
		private RectTransform m_result_root;

		private Arg m_arg;
		private MenuUnitInfo m_info;
		private MenuUnitEquip[] m_equip = new MenuUnitEquip[EQUIP_NUM];
		private MenuUnitExp m_exp;

		/// <summary>Set when an item was equipped (the opener clears it).</summary>
		public bool FlagEquip { get; set; }

		/// <summary>Set when the info was closed (the opener destroys it).</summary>
		public bool FlagClose { get; private set; }

		public int UnitId
		{
			get { return m_arg.UnitId; }
		}

		public static MenuUnitInfoMain Instantiate(Arg arg)
		{
			GameObject obj = (GameObject)Object.Instantiate(Resources.Load(PREFAB_PATH));
			if (arg.Parent != null)
			{
				obj.GetComponent<RectTransform>().SetParent(arg.Parent, false);
			}
			MenuUnitInfoMain inst = obj.GetComponent<MenuUnitInfoMain>();
			inst.m_arg = arg;
			inst.setup();
			return inst;
		}

		private void setup()
		{
			m_info = MenuUnitInfo.Instantiate(new MenuUnitInfo.Arg(m_info_root, m_arg.UnitId));
			for (int i = 0; i < EQUIP_NUM; i++)
			{
				m_equip[i] = MenuUnitEquip.Instantiate(new MenuUnitEquip.Arg(m_equip_root[i], m_result_root, false, m_arg.UnitId, i, m_arg.Tutorial, true, true));
			}
			updateStatus();
		}

		/// <summary>
		/// Runs a pressed slot and takes over its equipped flag; refreshes the info after an equip or EXP
		/// item use.
		/// </summary>
		public void Update()
		{
			bool flag_update = false;
			for (int i = 0; i < EQUIP_NUM; i++)
			{
				if (m_equip[i] == null)
				{
					continue;
				}
				m_equip[i].Execute();
				if (m_equip[i].FlagEquip)
				{
					m_equip[i].FlagEquip = false;
					FlagEquip = true;
					flag_update = true;
				}
			}
			if (m_exp != null && m_exp.FlagUseItem)
			{
				m_exp.FlagUseItem = false;
				flag_update = true;
			}
			if (flag_update)
			{
				updateStatus();
			}
		}

		/// <summary>
		/// Shows another unit in the same info.
		/// </summary>
		public void ChangeUnit(int unit_id)
		{
			m_arg.UnitId = unit_id;
			for (int i = 0; i < EQUIP_NUM; i++)
			{
				m_equip[i].ChangeInfo(unit_id);
			}
			if (m_exp != null)
			{
				Object.Destroy(m_exp.gameObject);
				m_exp = null;
			}
			updateStatus();
		}

		/// <summary>
		/// 経験値アイテム: opens the EXP item panel of the unit.
		/// </summary>
		public MenuUnitExp OnExpButton()
		{
			AudioManager.PlaySECommon("MENU_NORMAL_DESIDE", 0f);
			if (m_exp == null)
			{
				m_exp = MenuUnitExp.Instantiate(new MenuUnitExp.Arg(m_result_root, m_arg.UnitId));
			}
			return m_exp;
		}

		/// <summary>
		/// Next (or previous) unit of the same list.
		/// </summary>
		public void OnNextButton(bool flag_prev)
		{
			MenuUnitListManager.UnitInfo next = MenuUnitListManager.GetInstance().GetUnitInfoNext(m_arg.UnitId, GameParameter.CharacterParam.AreaType.ALL, flag_prev);
			if (next != null)
			{
				ChangeUnit(next.UnitId);
			}
		}

		/// <summary>
		/// 昇格: with every slot equipped, sends unit/promote and shows the grade-up popup.
		/// </summary>
		public void OnGradeUpButton()
		{
			AudioManager.PlaySECommon("MENU_NORMAL_DESIDE", 0f);
			if (MenuUnitListManager.GetInstance().CheckPromoteUnit(m_arg.UnitId))
			{
				StartCoroutine(procQualityUp("unit/promote", MenuUnitQualityUp.QualityUpType.GRADE));
			}
		}

		/// <summary>
		/// 進化: with the soul stones and the coins for the next rank (short of coins: the offer to buy some), sends
		/// unit/evolve and shows the rank-up popup.
		/// </summary>
		public void OnRankUpButton()
		{
			AudioManager.PlaySECommon("MENU_NORMAL_DESIDE", 0f);
			MenuUnitListManager list = MenuUnitListManager.GetInstance();
			if (!list.CheckEvolveUnit(m_arg.UnitId))
			{
				return;
			}
			if (!list.CheckMoneyEvolveUnit(m_arg.UnitId))
			{
				MenuUnitListManager.CreateConfirmBuyCoin();
				return;
			}
			StartCoroutine(procQualityUp("unit/evolve", MenuUnitQualityUp.QualityUpType.RANK));
		}

		public void OnClose()
		{
			AudioManager.PlaySECommon("MENU_NORMAL_CANCEL", 0f);
			FlagClose = true;
		}

		public void Destroy()
		{
			Object.Destroy(gameObject);
		}

		private void updateStatus()
		{
			m_info.ChangeUnit(m_arg.UnitId);
		}

		/// <summary>
		/// Sends the grade-up (unit/promote: no message class of its own, the unit id out and the unit's state back as
		/// unit/evolve's) or the rank-up, takes the unit's new state and shows the popup with the old and new growth.
		/// </summary>
		private IEnumerator procQualityUp(string command, MenuUnitQualityUp.QualityUpType type)
		{
			int unit_id = m_arg.UnitId;
			MenuUnitListManager list = MenuUnitListManager.GetInstance();
			MenuUnitListManager.UnitInfo unit_info = list.GetUnitInfo(unit_id);
			bool grade = type == MenuUnitQualityUp.QualityUpType.GRADE;
			int level_old = grade ? unit_info.Grade : unit_info.Rank;
			int[] grown_old = unit_info.UnitType.GrownParams;

			ApiArrowUnitEvolveSend.JSONData send = new ApiArrowUnitEvolveSend.JSONData();
			send.unitId = unit_id;
			HTTPConnection http = HTTPConnection.Run(command, send, new ApiArrowUnitEvolveReceive.JSONData());
			while (!http.IsComplete)
			{
				yield return null;
			}
			if (!http.IsSuccess)
			{
				yield break;
			}
			ApiArrowUnitEvolveReceive.JSONData res = (ApiArrowUnitEvolveReceive.JSONData)http.Responce;
			if (grade)
			{
				list.PromoteUnit(unit_id, res.battlePower, res.evolveLv, res.promoteLv, res.level, res.grownParams.ToArray(), null, null);
			}
			else
			{
				list.EvolveUnit(unit_id, res.battlePower, res.evolveLv, res.promoteLv, res.level, res.grownParams.ToArray());
			}

			List<float> value_old = new List<float>();
			List<float> value_new = new List<float>();
			List<float> value_grow = new List<float>();
			for (int i = 0; i < res.grownParams.Count; i++)
			{
				value_old.Add(i < grown_old.Length ? grown_old[i] : 0);
				value_new.Add(res.grownParams[i]);
				value_grow.Add(value_new[i] - value_old[i]);
			}
			MenuUnitQualityUp.Instantiate(new MenuUnitQualityUp.Arg(m_result_root, type, unit_id, level_old, grade ? res.promoteLv : res.evolveLv,
				value_old, value_new, value_grow, QUALITY_UP_WAIT));
			ChangeUnit(unit_id);
		}
	}
}
