/*
 * Runs the crusade screen from the crusade/status reply. Each reward gets a stage button and a
 * chest in one list. Stages up to the clear count show as cleared, and only the next stage can be
 * pressed. Only the chest at the reward index opens, and only once its stage is cleared. Changing
 * difficulty or resetting sends a request and then fetches the status again to rebuild the list.
 * Opening a chest advances the reward index locally instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Teaming;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;

namespace Dalmeria.Arrow.Menu.Crusade
{
	/// <summary>
	/// 遠征の画面 (Home の Crusade): crusade/status の返信から、報酬ひとつにつきステージと宝箱を並べる
	/// (クリア数までのステージはクリア済み、次のステージが対戦相手、報酬インデックスの宝箱がクリア済みなら開けられる).
	/// 難易度を下げると crusade/demotion、ほかは crusade/reset; 相手の情報から編成へ; 宝箱は crusade/drawLots.
	/// </summary>
	public class MenuCrusade : MonoBehaviour
	{
		private const string PREFAB_DIR = "Menu/Crusade/Prefabs/";

		[SerializeField]
		private MenuCrusadeHud m_hud = null;
		[SerializeField]
		private Transform m_stage_list = null;
		[SerializeField]
		private MenuCrusadeEnemyInfoWindow m_enemy_info_window = null;
		[SerializeField]
		private GameObject m_item_window = null;
		[SerializeField]
		private Text m_item_money_text = null;

		/// <summary>
		/// Latest status reply, null until the first one arrives. updateView and every handler read
		/// it.
		/// </summary>
		private ApiArrowCrusadeStatusReceive.JSONData m_status = null;
		/// <summary>
		/// Chests in stage order, so an index here matches rewardNo.
		/// </summary>
		private List<MenuCrusadeItemIcon> m_chests = new List<MenuCrusadeItemIcon>();
		private MenuCrusadeDifficulty m_difficulty = null;

		private void Start()
		{
			m_hud.ResetButton.onClick.AddListener(onResetButtonClicked);
			m_hud.DifficalityButton.onClick.AddListener(onDifficultyButtonClicked);
			StartCoroutine(requestStatus());
		}

		/// <summary>
		/// crusade/status (編成とその結果のため QuestInfo.CrusadeStatus にも) を受けて並べ直す.
		/// </summary>
		private IEnumerator requestStatus()
		{
			ApiArrowCrusadeStatusReceive.JSONData status = new ApiArrowCrusadeStatusReceive.JSONData();
			HTTPConnection http = HTTPConnection.Run("crusade/status", new ApiArrowCrusadeStatusSend.JSONData(), status);
			while (!http.IsComplete)
			{
				yield return null;
			}
			// On failure the previous view and status stay as they were.
			if (!http.IsSuccess)
			{
				yield break;
			}
			m_status = status;
			// Also stored globally, where QuestInfo.CrusadeStatus holds it for later use.
			GameParameter.GetInstance().QuestInfo.CrusadeStatus = status;
			updateView();
		}

		private void updateView()
		{
			m_hud.DifficalityLabel.text = LocalizeTable.GetText("CRUSADE_DIFFICULTY_LABEL", m_status.difficulty);
			m_hud.ResetLabel.text = LocalizeTable.GetText("CRUSADE_RESET_LABEL", m_status.reset);
			// The reset button is disabled once no resets remain.
			m_hud.ResetButton.interactable = m_status.reset > 0;
			foreach (Transform child in m_stage_list)
			{
				Destroy(child.gameObject);
			}
			m_chests.Clear();
			for (int i = 0; i < m_status.crusadeRewards.Count; ++i)
			{
				Button stage = ((GameObject)Instantiate(Resources.Load(PREFAB_DIR + "Stage"))).GetComponent<Button>();
				stage.name = "Stage" + (i + 1);
				stage.transform.SetParent(m_stage_list, false);
				// With clear = 2, stages 1 and 2 show the cleared label, and stage 3 is the one
				// that can be pressed.
				stage.GetComponentInChildren<Text>().text = LocalizeTable.GetText(i < m_status.clear ? "CRUSADE_STAGE_CLEAR_LABEL" : "CRUSADE_STAGE_LABEL", i + 1);
				stage.interactable = i == m_status.clear;
				stage.onClick.AddListener(onStageClicked);

				MenuCrusadeItemIcon chest = ((GameObject)Instantiate(Resources.Load(PREFAB_DIR + "ItemIcon"))).GetComponent<MenuCrusadeItemIcon>();
				chest.name = "Chest" + (i + 1);
				chest.transform.SetParent(m_stage_list, false);
				chest.ItemInfo = new MenuCrusadeItemInfo(m_status.crusadeRewards[i]);
				// With clear = 2 and rewardNo = 1, only the second chest can open. Chests for
				// stages not yet cleared stay shut even at the reward index.
				chest.CanOpen = i == m_status.rewardNo && i < m_status.clear;
				// The lambda captures this iteration's chest, so each button opens its own chest.
				chest.GetComponent<Button>().onClick.AddListener(() => onChestClicked(chest));
				m_chests.Add(chest);
			}
		}

		/// <summary>次のステージ: 相手の情報を出す.</summary>
		private void onStageClicked()
		{
			CommonSE.PlayOK();
			m_enemy_info_window.Open(new MenuCrusadeStageInfo(m_status.crusadeStages));
		}

		/// <summary>相手の情報の開始: 編成へ (その攻撃で戦闘が始まる).</summary>
		public void OnBattleStartButtonClicked()
		{
			CommonSE.PlayOK();
			MenuTeamingManager.InstantiateCrusade(m_status.crusadeStages.battleId);
		}

		/// <summary>開けられる宝箱は crusade/drawLots で開けて中身を出す; ほかは中身を出す.</summary>
		private void onChestClicked(MenuCrusadeItemIcon chest)
		{
			// Openable chests draw rewards from the server. Others only show their contents if
			// they can be selected, and otherwise the click does nothing.
			if (chest.CanOpen)
			{
				StartCoroutine(drawLots(chest));
			}
			else if (chest.CanSelect)
			{
				CommonSE.PlayOK();
				showItems(chest.ItemInfo);
			}
		}

		private IEnumerator drawLots(MenuCrusadeItemIcon chest)
		{
			ApiArrowCrusadeDrawLotsReceive.JSONData rec = new ApiArrowCrusadeDrawLotsReceive.JSONData();
			HTTPConnection http = HTTPConnection.Run("crusade/drawLots", new ApiArrowCrusadeDrawLotsSend.JSONData(), rec);
			while (!http.IsComplete)
			{
				yield return null;
			}
			if (!http.IsSuccess)
			{
				yield break;
			}
			// Waits for the chest's Open before its item info is replaced with the drawn rewards.
			yield return chest.Open();
			chest.ItemInfo = new MenuCrusadeItemInfo(rec);
			// Advanced locally without fetching the status again. With clear = 3 and rewardNo
			// going from 1 to 2, chest 2 becomes openable. A chest for an uncleared stage stays
			// shut.
			m_status.rewardNo++;
			if (m_status.rewardNo < m_status.clear && m_status.rewardNo < m_chests.Count)
			{
				m_chests[m_status.rewardNo].CanOpen = true;
			}
			showItems(chest.ItemInfo);
		}

		private void showItems(MenuCrusadeItemInfo info)
		{
			// true includes inactive children, so panels left in the hidden window are also
			// removed.
			foreach (MenuCrusadeItemInfoItemPanel old in m_item_window.GetComponentsInChildren<MenuCrusadeItemInfoItemPanel>(true))
			{
				Destroy(old.gameObject);
			}
			foreach (MenuCrusadeItemInfo.Item item in info.Items)
			{
				MenuCrusadeItemInfoItemPanel panel = ((GameObject)Instantiate(Resources.Load(PREFAB_DIR + "ItemInfoItemPanel"))).GetComponent<MenuCrusadeItemInfoItemPanel>();
				panel.transform.SetParent(m_item_window.transform, false);
				panel.Item = item;
			}
			m_item_money_text.text = LocalizeTable.GetText("CRUSADE_REWARD_MONEY_LABEL", info.Money, info.MoneyCrusade);
			m_item_window.SetActive(true);
		}

		public void OnItemWindowCloseButtonClicked()
		{
			CommonSE.PlayCancel();
			m_item_window.SetActive(false);
		}

		/// <summary>HUD の難易度: 難易度の選択を出す.</summary>
		private void onDifficultyButtonClicked()
		{
			CommonSE.PlayOK();
			GameObject front = ResidentUI2D.GetFrontGameObject();
			// The dialog is parented to the front UI object when there is one, and gets a null
			// parent otherwise.
			m_difficulty = MenuCrusadeDifficulty.Instantiate(new MenuCrusadeDifficulty.Arg(front != null ? front.GetComponent<RectTransform>() : null, onDifficultySelected, null));
		}

		/// <summary>HUD のリセット: 今の難易度でやり直す.</summary>
		private void onResetButtonClicked()
		{
			CommonSE.PlayOK();
			StartCoroutine(change("crusade/reset", new ApiArrowCrusadeResetSend.JSONData { difficulty = m_status.difficulty }));
		}

		// 下げるなら crusade/demotion、ほかはその難易度で crusade/reset; 選択は閉じる.
		private void onDifficultySelected(int difficulty)
		{
			// The selection dialog is destroyed before the request starts.
			Destroy(m_difficulty.gameObject);
			// Only a lower difficulty uses demotion, which sends no target. The same or a higher
			// difficulty resets at the chosen level.
			if (difficulty < m_status.difficulty)
			{
				StartCoroutine(change("crusade/demotion", new ApiArrowCrusadeDemotionSend.JSONData()));
			}
			else
			{
				StartCoroutine(change("crusade/reset", new ApiArrowCrusadeResetSend.JSONData { difficulty = difficulty }));
			}
		}

		private IEnumerator change(string command, ApiArrowInterface send)
		{
			// No reply body is read. Success is followed by a fresh status request.
			HTTPConnection http = HTTPConnection.Run(command, send);
			while (!http.IsComplete)
			{
				yield return null;
			}
			if (http.IsSuccess)
			{
				// Runs the status request inside this coroutine, so the view rebuilds only after a
				// successful change.
				yield return requestStatus();
			}
		}

		public void OnCloseButtonClicked()
		{
			CommonSE.PlayCancel();
			Destroy(gameObject);
		}
	}
}
