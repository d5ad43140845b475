/*
 * Shows a team level-up window that compares a previous level with a reached level, using values
 * filled in once in Start from the user and constant game parameters. The static Instantiate
 * overloads build the window from a prefab and store both levels. Start reads those levels to fill
 * the level, stamina, stamina-cap and level-cap rows, and adds rows for chapters, features, weekly
 * difficulties and portal levels unlocked in between. Start also plays a jingle and collects
 * unlock texts in m_unlocked. OnOpenEnd spawns the effect and shows those texts as a toast, and
 * OnCloseEnd stops the jingle and raises OnClosed. Start finally records the reached level as the
 * previous one for the next comparison.
 */
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MenuUserInfoTeamLevelUp : MonoBehaviour
{
    public class OnClosedEvent : UnityEvent {}
    /// <summary>
    /// Resources path of the window prefab that Instantiate(int, int) loads.
    /// </summary>
    private const string WINDOW_PREFAB_PATH = "Menu/UserInfo/Prefabs/TeamLevelUpWindow";

    [SerializeField]
    private Transform m_list;

    [SerializeField]
    private Text m_left_team_lv;

    [SerializeField]
    private Text m_right_team_lv;

    /// <summary>
    /// Row that shows a before and after value; root lets the whole row be hidden.
    /// </summary>
    [Serializable]
    private struct ParamUpUI
    {
        public GameObject root;
        public Text prev;
        public Text next;
    }
    [SerializeField]
    private ParamUpUI m_stamina;

    [SerializeField]
    private ParamUpUI m_stamina_max;

    [SerializeField]
    private ParamUpUI m_saint_lv;

    /// <summary>
    /// Template for an unlock row: root is cloned once per unlocked item and parented under m_list,
    /// and the clone's label child is found by its name.
    /// </summary>
    [Serializable]
    private struct UnlockUI
    {
        public GameObject root;
        public Text unlock;
    }
    [SerializeField]
    private UnlockUI m_feature;

    [SerializeField]
    private UnlockUI m_chapter;

    [SerializeField]
    private GameObject m_effect;

    /// <summary>
    /// m_reached_level and m_prev_level are set by Instantiate(int, int) right after the prefab is
    /// created and are read in Start, which Unity runs later, so both are in place before any row
    /// is filled.
    /// </summary>
    private int m_reached_level;
    private int m_prev_level;

    /// <summary>
    /// Handle returned by PlayBGMNoRegist in Start and passed to AudioManager.Stop in OnCloseEnd.
    /// </summary>
    private int m_bgm_bank;

    /// <summary>
    /// Texts collected in Start for feature, weekly and portal unlocks, shown together as one toast
    /// by OnOpenEnd.
    /// </summary>
    private List<string> m_unlocked = new List<string>();


    public OnClosedEvent OnClosed { get; private set; }

    /// <summary>
    /// Creates OnClosed when the component is constructed, so callers can add listeners as soon as
    /// Instantiate returns.
    /// </summary>
    private MenuUserInfoTeamLevelUp()
    {
        OnClosed = new OnClosedEvent();
    }

    /// <summary>
    /// Uses the current team level clamped to UserLevelCap, so level 52 with a cap of 50 shows 50,
    /// and uses the stored previous level.
    /// </summary>
    public static MenuUserInfoTeamLevelUp Instantiate()
    {
        int lv = Math.Min(GameParameter.GetInstance().UserInfo.TeamLevel, GameParameter.GetInstance().UserLevelCap);
        return MenuUserInfoTeamLevelUp.Instantiate(lv);
    }

    /// <summary>
    /// Takes the previous level from UserInfo.TeamLevelPrevious, which Start overwrites with the
    /// level it shows.
    /// </summary>
    public static MenuUserInfoTeamLevelUp Instantiate(int lv)
    {
        int prev_lv = GameParameter.GetInstance().UserInfo.TeamLevelPrevious;
        return MenuUserInfoTeamLevelUp.Instantiate(lv, prev_lv);
    }

    /// <summary>
    /// Places the window under the front UI object when one exists; otherwise it stays at the scene
    /// root.
    /// </summary>
    public static MenuUserInfoTeamLevelUp Instantiate(int lv, int prev_lv)
    {
        MenuUserInfoTeamLevelUp obj = (Instantiate(Resources.Load(WINDOW_PREFAB_PATH)) as GameObject).GetComponent<MenuUserInfoTeamLevelUp>();
        GameObject front = ResidentUI2D.GetFrontGameObject();
        if (front)
        {
            obj.transform.SetParent(front.transform, false);
        }
        obj.m_reached_level = lv;
        obj.m_prev_level = prev_lv;

        return obj;
    }

    /// <summary>
    /// Plays the OK sound and hands closing to the BaseWindow on the same object.
    /// </summary>
    public void Close()
    {
        CommonSE.PlayOK();
        GetComponent<BaseWindow>().OnClose();
    }

    public void OnOpenEnd()
    {
        // The effect is parented with worldPositionStays set to false, so it keeps its prefab
        // layout relative to the window.
        GameObject effect = Instantiate(m_effect) as GameObject;
        effect.transform.SetParent(transform, false);

        bool is_find = m_unlocked.Count() > 0;
        if (is_find)
        {
            // Joins the entries with a newline between them and none at the end, so ["A", "B"]
            // becomes "A\nB".
            string dialog_text = string.Empty;
            for (int i = 0; i < m_unlocked.Count(); i++)
            {
                if (i != 0)
                {
                    dialog_text += "\n";
                }
                dialog_text += m_unlocked[i];
            }
            Dalmeria.Arrow.Utility.UI.Toast.Instantiate(new Dalmeria.Arrow.Utility.UI.Toast.Arg(dialog_text));
        }
    }

    public void OnCloseEnd()
    {
        // Stops the jingle bank started in Start and unloads its clip before telling listeners the
        // window is gone.
        AudioManager.Stop(m_bgm_bank, 0.0f);
        AudioManager.ClearClipBGM("JINGLE_TEAM_LEVEL_UP");
        OnClosed.Invoke();
    }

	// Use this for initialization
	void Start ()
    {
        m_unlocked.Clear();

        // Loads the jingle clip before playing it and keeps the bank handle so that OnCloseEnd can
        // stop it.
        AudioManager.LoadClipBGM("JINGLE_TEAM_LEVEL_UP");
        m_bgm_bank = AudioManager.PlayBGMNoRegist("JINGLE_TEAM_LEVEL_UP", 0.0f);

        GameParameter user_param = GameParameter.GetInstance();
        GameConstParameter param = GameConstParameter.GetInstance();
        int prev_lv = m_prev_level;
        int current_lv = m_reached_level;
        m_left_team_lv.text = prev_lv.ToString();
        m_right_team_lv.text = current_lv.ToString();


        // Rebuilds the stamina from before the level-up by removing each gained level's
        // StaminaRecovery from PrevStamina. With prev 3 and current 5, it subtracts the recovery
        // of levels 5 and 4 but not of level 3.
        int stamina = user_param.UserInfo.Stamina;
        int prev_stamina = user_param.UserInfo.PrevStamina;
        // The loop counts down from current_lv and ends on reaching prev_lv, so it expects
        // current_lv to be at or above prev_lv.
        for (int i = current_lv; i != prev_lv; --i)
        {
            var level_data = param.UserLevel[i];

            prev_stamina -= level_data.StaminaRecovery;
        }
        m_stamina.prev.text = prev_stamina.ToString();
        m_stamina.next.text = stamina.ToString();

        // Both caps come from getStaminaMax, not from the level table.
        int stamina_max = getStaminaMax(prev_lv);
        int stamina_max_next = getStaminaMax(current_lv);
        m_stamina_max.prev.text = stamina_max.ToString();
        m_stamina_max.next.text = stamina_max_next.ToString();

        // The level-cap row appears only when the UserLevel table gives different caps for the two
        // levels.
        var param_lv = param.UserLevel[prev_lv];
        int prev_saintlv = param_lv.LevelCap;
        param_lv = param.UserLevel[current_lv];
        int next_saintlv = param_lv.LevelCap;
        if (prev_saintlv != next_saintlv)
        {
            m_saint_lv.root.SetActive(true);
            m_saint_lv.prev.text = prev_saintlv.ToString();
            m_saint_lv.next.text = next_saintlv.ToString();
        }
        else
        {
            m_saint_lv.root.SetActive(false);
        }

        {
            // Picks quests whose UnlockLv falls in (prev_lv, current_lv] and keys each one by kind
            // and the last digit of its Id, so Id "1023" gives 3. Distinct merges equal pairs
            // because anonymous types compare by value.
            var list = param.QuestNormalData.Where(x => prev_lv < x.Value.UnlockLv && x.Value.UnlockLv <= current_lv )
                .Select(x => new { kind = x.Value.Kind, lv = int.Parse(x.Value.Id) % 10 }).Distinct();
            foreach(var id in list)
            {
                GameObject unlock_obj = Instantiate(m_chapter.root) as GameObject;

                {
                    // The chapter number is padded to three digits, so 3 gives
                    // QUEST_AREA_003_TITLE_NO_CHAPTER.
                    string chapter_id = string.Format("QUEST_AREA_{0:000}_TITLE_NO_CHAPTER", id.lv);
                    string chapter_name = LocalizeTable.GetText(chapter_id);
                    // Only the first direct child with the matching name gets the text; deeper
                    // descendants are not searched.
                    foreach(var child in unlock_obj.transform)
                    {
                        if(((Transform)child).gameObject.name == "LabellTxtS")
                        {
                            string final_text = LocalizeTable.GetText("TEAM_LV_UP_UNLOCK_CHAPTER", id.lv, chapter_name);
                            ((Transform)child).gameObject.GetComponent<Text>().text = final_text;
                            break;
                        }
                    }
                }

                // Each clone is activated before it joins the list, so an inactive template still
                // produces visible rows.
                unlock_obj.SetActive(true);
                unlock_obj.GetComponent<Transform>().SetParent(m_list, false);
            }
        }

        // Walks every UserUnlockIndex value, and each one whose level lies in the gained range
        // gets a row whose text key is built from the enum name.
        GameConstParameter.UserUnlockType user_unlock = GameConstParameter.GetInstance().UserUnlock;
        foreach (GameConstParameter.UserUnlockType.UserUnlockIndex index in Enum.GetValues(typeof(GameConstParameter.UserUnlockType.UserUnlockIndex)))
        {
            int unlock_lv = user_unlock.Unlocks[index];
            if (isUnlockedNow(unlock_lv, prev_lv, current_lv))
            {
                GameObject unlock_obj = Instantiate(m_feature.root) as GameObject;
                string function = LocalizeTable.GetText("UNLOCK_FEATURE_" + index.ToString());

                foreach (var child in unlock_obj.transform)
                {
                    if (((Transform)child).gameObject.name == "LabelTxtS")
                    {
                        string final_text = string.Format(LocalizeTable.GetText("TEAM_LV_UP_UNLOCK_FUNC"), function);
                        ((Transform)child).gameObject.GetComponent<Text>().text = final_text;
                        m_unlocked.Add(final_text);
                        break;
                    }
                }

                unlock_obj.SetActive(true);
                unlock_obj.GetComponent<Transform>().SetParent(m_list, false);
            }
        }

        {
            // Weekly quests are grouped like the chapters, by kind and last Id digit; values below
            // 2 are skipped, so difficulty 1 never gets a row.
            var list = param.QuestWeeklyData.Where(x => prev_lv < x.Value.UnlockLv && x.Value.UnlockLv <= current_lv).Select(x => new { kind = (int)x.Value.WeeklyKind, lv = int.Parse(x.Value.Id) % 10 }).Distinct();
            foreach (var id in list)
            {
                if(id.lv < 2)
                {
                    continue;
                }
                GameObject unlock_obj = Instantiate(m_feature.root) as GameObject;

                // Kinds other than YOUBI and LIMIT give an empty key.
                string feature_id = id.kind == (int)GameConstParameter.CampaignWeeklyDataType.Kind.YOUBI ? string.Format("UNLOCK_FEATURE_YOUBI_DIFFICULTY_{0:00}", id.lv)
                    : id.kind == (int)GameConstParameter.CampaignWeeklyDataType.Kind.LIMIT ? string.Format("UNLOCK_FEATURE_LIMIT_DIFFICULTY_{0:00}", id.lv)
                    : string.Empty;
                string feature_name = LocalizeTable.GetText(feature_id);

                string final_text = string.Format(LocalizeTable.GetText("TEAM_LV_UP_UNLOCK_FUNC"), feature_name);
                foreach (var child in unlock_obj.transform)
                {
                    if (((Transform)child).gameObject.name == "LabelTxtS")
                    {
                        ((Transform)child).gameObject.GetComponent<Text>().text = final_text;
                        break;
                    }
                }

                unlock_obj.SetActive(true);
                unlock_obj.GetComponent<Transform>().SetParent(m_list, false);

                m_unlocked.Add(final_text);
            }
        }

        {
            // Portal entries unlocked in the range are reduced to their distinct Level values, and
            // levels below 2 are skipped.
            var list = param.PortalData.Where(x => prev_lv < x.Value.UnlockLv && x.Value.UnlockLv <= current_lv).Select(x => x.Value.Level).Distinct();
            foreach (var level in list)
            {
                if(level < 2)
                {
                    continue;
                }
                GameObject unlock_obj = Instantiate(m_feature.root) as GameObject;

                // Level 3, for example, gives UNLOCK_FEATURE_CHALLENGE_DIFFICULTY_03.
                string feature_id = string.Format("UNLOCK_FEATURE_CHALLENGE_DIFFICULTY_{0:00}", level);
                string feature_name = LocalizeTable.GetText(feature_id);

                string final_text = string.Format(LocalizeTable.GetText("TEAM_LV_UP_UNLOCK_FUNC"), feature_name);
                foreach (var child in unlock_obj.transform)
                {
                    if (((Transform)child).gameObject.name == "LabelTxtS")
                    {
                        ((Transform)child).gameObject.GetComponent<Text>().text = final_text;
                        break;
                    }
                }

                unlock_obj.SetActive(true);
                unlock_obj.GetComponent<Transform>().SetParent(m_list, false);

                m_unlocked.Add(final_text);
            }
        }

        // Stores the reached level so that the next parameterless Instantiate starts its
        // comparison from here.
        user_param.UserInfo.TeamLevelPrevious = current_lv;
	}

    /// <summary>
    /// True when unlock_lv lies in (prev_lv, current_lv]: with prev 4 and current 6, levels 5 and 6
    /// count and level 4 does not.
    /// </summary>
    private static bool isUnlockedNow(int unlock_lv, int prev_lv, int current_lv)
    {
        return prev_lv < unlock_lv && unlock_lv <= current_lv;
    }

    private static int getStaminaMax(int lv)
    {
        // Adds 59 below level 2 and 60 from level 2 on, so level 1 gives 60 and level 2 gives 62.
        return lv + ((2 <= lv) ? 60 : 59);
    }

    // Update is called once per frame
    void Update ()
    {
		
	}
}
