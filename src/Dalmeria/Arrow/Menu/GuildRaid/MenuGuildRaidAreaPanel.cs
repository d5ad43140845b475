/*
 * Builds and refreshes one guild raid area card from server area data. Instantiate loads the
 * prefab from Resources, stores the data, role and flags, and runs initialize before parenting the
 * card. initialize calls UpdateView and then sets the back board sprite. UpdateView resets every
 * toggle in initView, then applies either the opened or the locked layout, and lays the cleared
 * layout over either one when progress is 100. The AreaData setter only stores the data, so
 * callers must call UpdateView afterwards to redraw.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Json;

namespace Dalmeria.Arrow.Menu.GuildRaid
{
	public class MenuGuildRaidAreaPanel : MonoBehaviour
	{
		public ApiArrowRaidAreaReceive.JSONDataAreas AreaData
		{
			set
			{
				m_area_data = value;
			}
		}

		ApiArrowRaidAreaReceive.JSONDataAreas m_area_data;
		bool m_is_opened;
		bool m_exist_chaser;
		/// <summary>
		/// Compared with 2 and 3 in this file; either value shows the reset button and lets the
		/// open button become interactable.
		/// </summary>
		int m_role;

		[SerializeField]
		GameObject m_back_board;
		[SerializeField]
		Image m_frame;
		[SerializeField]
		Image m_info_sheet;
		[SerializeField]
		GameObject m_opening_objects;
		[SerializeField]
		GameObject m_default_objects;
		[SerializeField]
		GameObject m_chaser_effect;
		[SerializeField]
		GameObject m_title;
		[SerializeField]
		GameObject m_base_prize_obj;
		[SerializeField]
		Text m_base_prize_num;
		[SerializeField]
		GameObject m_sub_prize_obj;
		[SerializeField]
		Text m_sub_prize_info;
		[SerializeField]
		Text m_sub_prize_num;
		[SerializeField]
		GameObject m_chaser_mark;
		[SerializeField]
		GameObject m_lock_mark;
		[SerializeField]
		GameObject m_clear_mark;
		[SerializeField]
		GameObject m_reset_message;
		[SerializeField]
		Text m_reset_message_text;
		[SerializeField]
		GameObject m_reset_button;
		[SerializeField]
		GameObject m_open_button;
		[SerializeField]
		GameObject m_challenge_button;
		[SerializeField]
		Text m_challenge_num;
		[SerializeField]
		GameObject m_progress_obj;
		[SerializeField]
		Image m_progress_guage;
		[SerializeField]
		Text m_progress_text;
		[SerializeField]
		Text m_open_info_text;

		public GameObject OpenButton
		{
			get
			{
				return m_open_button;
			}
		}
		public GameObject ChallengeButton
		{
			get
			{
				return m_challenge_button;
			}
		}
		public GameObject ResetButton
		{
			get
			{
				return m_reset_button;
			}
		}

		/// <summary>
		/// The opened argument is stored, but UpdateView, run from initialize, replaces it with
		/// area_data.open == 1. SetParent with false keeps the prefab's local layout instead of its
		/// world position.
		/// </summary>
		public static MenuGuildRaidAreaPanel Instantiate(Transform parent, bool opened, bool chaser, int role, ApiArrowRaidAreaReceive.JSONDataAreas area_data)
		{
			var path = "Menu/GuildRaid/Prefabs/MenuGuildRaidAreaPanel";
			var resource = Resources.Load(path);
			var game_object = GameObject.Instantiate(resource) as GameObject;
			var panel = game_object.GetComponent<MenuGuildRaidAreaPanel>();

			panel.m_area_data = area_data;
			panel.m_is_opened = opened;
			panel.m_exist_chaser = chaser;
			panel.m_role = role;
			panel.initialize();
			panel.GetComponent<RectTransform>().SetParent(parent, false);

			return panel;
		}

		public void UpdateView()
		{
			m_is_opened = (m_area_data.open == 1);
			bool raid_opened = m_is_opened;

			initView(raid_opened);

			if (raid_opened)
			{
				setOpenedView();
			}
			else
			{
				setNotOpenedView();
			}

			// Checked after both branches so it overrides what they set; it also runs when the
			// area is not opened.
			if (m_area_data.progress == 100)
			{
				setClearedView();
			}

		}

		void initView(bool opened)
		{
			// Color.gray is 0.5 per channel, so a locked card's sheet, frame and board are drawn
			// at half brightness.
			Color color = opened ? Color.white : Color.gray;
			m_info_sheet.color = color;
			m_frame.color = color;
			m_back_board.GetComponent<Image>().color = color;
			
			m_opening_objects.SetActive(!opened);
			m_default_objects.SetActive(opened);
			m_lock_mark.SetActive(!opened);
			
			m_base_prize_obj.SetActive(opened);
			m_sub_prize_obj.SetActive(opened);
			m_challenge_num.gameObject.SetActive(opened);
			m_progress_obj.SetActive(opened);

			// Turned off on every refresh; setOpenedView and setClearedView turn them back on only
			// when their conditions hold.
			m_chaser_effect.SetActive(false);
			m_chaser_mark.SetActive(false);
			m_reset_button.SetActive(false);
			m_reset_message.SetActive(false);
			m_clear_mark.SetActive(false);
		}

		void setOpenedView()
		{
			if (m_area_data.chaser == 1)
			{
				m_chaser_effect.SetActive(true);
				m_chaser_mark.SetActive(true);
			}

			if (m_role == 2 ||
			    m_role == 3)
			{
				m_reset_button.SetActive(true);
			}

			m_challenge_num.text = m_area_data.chance.num.ToString();

			// Cast to float before dividing, so progress 45 fills 0.45 of the gauge instead of
			// integer division giving 0.
			float progress = (float)m_area_data.progress;
			m_progress_guage.fillAmount = progress / 100;
			m_progress_text.text = LocalizeTable.GetText("GUILD_RAID_BOARD_GRPH_PER", (int)progress);

			m_challenge_num.text = LocalizeTable.GetText("GUILD_RAID_REST_OF_CHALLENGE", m_area_data.chance.num);
			// The #,0 format adds group separators and no decimals, e.g. 12345 shows as ×12,345
			// under an English culture.
			m_base_prize_num.text = "×" + m_area_data.rewardReset.ToString("#,0");
			
			setSubPrize();

			m_challenge_button.GetComponent<Button>().interactable = true;
		}

		void setNotOpenedView()
		{
			var const_param = GameConstParameter.GetInstance();
			GameConstParameter.GameInfoType game_info = const_param.GameInfo;
			// Role 2 or 3 gets an interactable open button only when the raid point total reaches
			// this threshold, e.g. 500 points against 500 required; every other role gets a
			// disabled button.
			int open_exp = game_info.GuildRaidOpenPoint;
			
			m_open_info_text.text = LocalizeTable.GetText("GUILD_RAID_BOARD_OPEN_EXP", open_exp);
			
			if (m_role == 2 ||
			    m_role == 3)
			{
				int user_exp = GameParameter.GetInstance().QuestInfo.RaidArea.raidPointSum;
				m_open_button.GetComponent<Button>().interactable = (user_exp >= open_exp);
			}
			else
			{
				m_open_button.GetComponent<Button>().interactable = false;
			}
		}

		void setClearedView()
		{
			m_chaser_effect.SetActive(false);
			m_chaser_mark.SetActive(false);
			m_clear_mark.SetActive(true);
			m_base_prize_obj.SetActive(false);
			m_sub_prize_obj.SetActive(false);
			m_reset_message.SetActive(true);

			var const_param = GameConstParameter.GetInstance();
			GameConstParameter.GameInfoType game_info = const_param.GameInfo;
			int reset_exp = game_info.GuildRaidResetPoint;
			m_reset_message_text.text = LocalizeTable.GetText("GUILD_RAID_BOARD_RESET_EXP", reset_exp);

			m_challenge_button.GetComponent<Button>().interactable = false;
		}

		void initialize()
		{
			UpdateView();

			var param = GameParameter.GetInstance();
			GameParameter.QuestInfoType quest_info = param.QuestInfo;
			var bundle_list = quest_info.GetRaidAssetBundleData;
			// The area id is used directly as an index into the raid asset bundle list, so it must
			// fall inside that list.
			var num = m_area_data.id;
			m_back_board.GetComponent<Image>().sprite = bundle_list[num].GetComponent<MenuGuildAssetBundleTexture>().SelectTitleImage;
		}

		void setSubPrize()
		{
			int time = (int)(m_area_data.clearLimitDate - TimeHelper.GetNowUnixTime());

			//表示はしない
			if (time <= 0)
			{
				m_sub_prize_obj.SetActive(false);
				return;
			}

			// Splits the remaining seconds into whole days, hours and minutes, e.g. 93784 s gives
			// 1 day, 2 hours and 3 minutes. The largest nonzero unit picks the format: days with
			// hours, else hours with minutes, else minutes alone, so less than a minute shows 0.
			int day = time / (60 * 60 * 24);
			int hour = time % (60 * 60 * 24) / (60 * 60);
			int minute = time % (60 * 60) / 60;

			if (day != 0)
				m_sub_prize_info.text = string.Format(LocalizeTable.GetText("GUILD_RAID_BOARD_BONUS_LOSE_TIME_DH"), day.ToString(), hour.ToString());
			else if (hour != 0)
				m_sub_prize_info.text = string.Format(LocalizeTable.GetText("GUILD_RAID_BOARD_BONUS_LOSE_TIME_HM"), hour.ToString(), minute.ToString());
			else
				m_sub_prize_info.text = string.Format(LocalizeTable.GetText("GUILD_RAID_BOARD_BONUS_LOSE_TIME_M"), minute.ToString());

			int part_num = m_area_data.clearMoney;
			m_sub_prize_num.text = "×" + part_num.ToString("#,0");
		}
	}
}
