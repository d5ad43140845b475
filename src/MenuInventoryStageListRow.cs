/*
 * Drives one clickable row of a list. The row names either a quest stage, given by play mode, area
 * and stage index, or another kind of content: arena, grand arena, guild, challenge, login bonus
 * or a gacha kind. Callers set the row up through property setters that update its labels, sprite,
 * tint and lock overlay as they are assigned, so PlayMode and Area must be set before Stage, and
 * Stage before QuestStatus. Setting Type routes through Text, and a non-empty label marks the row
 * as non-stage by setting the stage to -1. A click dispatches on Type: quest rows check progress,
 * write the chosen quest into shared GameParameter state and open the quest info screen, while
 * other rows open a shop, gacha or login window, or show a toast when blocked.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Menu.QuestInfo;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Menu.Home;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Menu.Shop;
using Dalmeria.Arrow.Menu.Gacha;
using Dalmeria.Arrow.Menu.LoginBonus;
using System.Collections.Generic;

public class MenuInventoryStageListRow : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// The int value of a mode plus one forms the leading part of stage and quest ids, so NORMAL
    /// maps to 1xxxxx and ELITE to 2xxxxx.
    /// </summary>
    public enum PlayModeList
    {
        NORMAL = 0,
        ELITE,
        NUM
    }

    public enum RowType
    {
        Quest = 0,
        Arena,
        GrandArena,
        Guild,
        CosmoChallenge,
        LogIn,
        CoinGacha,
        GemGacha,
        VipGacha,
        EventGacha
    }

    #region [Private property]

    private MenuInventoryStageListRow.PlayModeList m_mode;
    private int m_area;
    /// <summary>
    /// A value of -1 marks a row that shows plain text instead of a stage, which keeps the
    /// QuestStatus setter from drawing the lock.
    /// </summary>
    private int m_stage;
    private string m_text;
    [SerializeField]
    private Text m_mode_text;
    [SerializeField]
    private Text m_area_text;
    [SerializeField]
    private Text m_stage_text;
    [SerializeField]
    private CanvasGroup m_lock_image;
    [SerializeField]
    private Sprite m_normal_sprite;
    [SerializeField]
    private Sprite m_elite_sprite;
    [SerializeField]
    private Sprite m_not_stage_sprite;
    [SerializeField]
    private Color m_unlocked_color;
    [SerializeField]
    private Color m_locked_color;
    [System.Serializable]
    public class OnSelectedEvent : UnityEngine.Events.UnityEvent { }
    [SerializeField]
    private OnSelectedEvent m_on_selected = new OnSelectedEvent();
    /// <summary>
    /// The progress data read by isPlayable and receiveAreaData; it must be assigned before a quest
    /// row is clicked.
    /// </summary>
    private ApiArrowQuestStatusReceive.JSONData m_quest_status;
    private RowType m_type;

    #endregion [Private property]

    private MenuInventoryStageListRow()
    {
    }

    #region [Public methods]

    public PlayModeList PlayMode
    {
        get
        {
            return m_mode;
        }
        set
        {
            m_mode = value;
            // The mode label is visible only for ELITE, and its text is always the hard-mode
            // string.
            m_mode_text.enabled = value == PlayModeList.ELITE;
            m_mode_text.text = LocalizeTable.GetText("QUEST_MAP_PLAYMODE_HARD");
            GetComponent<Image>().sprite = (value == PlayModeList.ELITE) ? m_elite_sprite : m_normal_sprite;
        }
    }

    public OnSelectedEvent OnSelected { get { return m_on_selected; } }

    public int Area
    {
        get
        {
            return m_area;
        }
        set
        {
            m_area = value;
        }
    }

    public int Stage
    {
        get
        {
            return m_stage;
        }
        set
        {
            m_stage = value;

            var areaDict = GameConstParameter.GetInstance().CampaignData;

            // Counts the earlier stages of the same mode and area whose StageType is 1, and
            // numbers this row one past that count; ids missing from the campaign data are
            // skipped. Example: NORMAL, area 3, stage 4 checks ids 100300 to 100303, and if two of
            // them are type 1 the label reads 3-3.
            var num = 1;
            for (var i = 0; i < m_stage; i++)
            {
                // Ids are built as (mode + 1) * 100000 + area * 100 + index, so ELITE, area 12,
                // index 3 gives 201203; receiveAreaData builds QuestId the same way, so the two
                // formulas must change together.
                var stageId = ((int)m_mode + 1) * 100000 + (m_area * 100) + i;
                if (areaDict.ContainsKey(stageId))
                {
                    if (areaDict[stageId].StageType == 1)
                    {
                        num++;
                    }
                }
            }

            // Re-shows the mode and area group that the Text setter hides.
            m_mode_text.transform.parent.gameObject.SetActive(true);
            m_area_text.text = m_area.ToString() + "-" + num.ToString();
            // The key pads the area to three digits and the stage to two, so area 3, stage 4 looks
            // up QUEST_AREA_003_STAGE_04_TITLE.
            m_stage_text.text = LocalizeTable.GetText(string.Format(@"QUEST_AREA_{0:000}_STAGE_{1:00}_TITLE", m_area, m_stage));
        }
    }

    public string Text
    {
        get
        {
            return m_text;
        }
        set
        {
            m_text = value;

            // An empty value leaves the row in stage layout, which is what happens for Quest rows
            // set through Type.
            if (string.IsNullOrEmpty(value) == true)
            {
                return;
            }
            // A stage of -1 tells the QuestStatus setter this is not a stage, so no lock is drawn;
            // the overlay alpha is also cleared here.
            m_stage = -1;
            m_mode_text.transform.parent.gameObject.SetActive(false);
            m_stage_text.text = value;
            GetComponent<Image>().sprite = m_not_stage_sprite;
            m_lock_image.alpha = 0;
        }

    }

    public RowType Type
    {
        get
        {
            return m_type;
        }
        set
        {
            m_type = value;

            // getRowTypeText returns an empty string for Quest, so the Text setter leaves the
            // stage layout untouched.
            Text = getRowTypeText(value);

            // Quest rows get their lock tint from the QuestStatus setter instead.
            if (value == RowType.Quest)
            {
                return;
            }

            // The lock state set here only picks the tint, because OnPointerClick checks
            // CanBootScene again when the row is tapped. LogIn and the coin, gem and VIP gacha
            // rows always get the locked tint, and the scene names used here must match those in
            // OnPointerClick.
            bool locked = false;
            switch (value)
            {
                case RowType.Arena:
                    locked = MenuHomeSceneBooter.CanBootScene("Arena") == false;
                    break;
                case RowType.GrandArena:
                    locked = MenuHomeSceneBooter.CanBootScene("GroundArena") == false;
                    break;
                case RowType.Guild:
                    locked = MenuHomeSceneBooter.CanBootScene("Guild") == false;
                    break;
                case RowType.CosmoChallenge:
                    locked = MenuHomeSceneBooter.CanBootScene("Crusade") == false;
                    break;
                case RowType.LogIn:
                    locked = true;
                    break;
                case RowType.EventGacha:
                    locked = MenuHomeSceneBooter.CanBootScene("GachaEvent") == false;
                    break;
                case RowType.CoinGacha:
                case RowType.GemGacha:
                case RowType.VipGacha:
                    locked = true;
                    break;
            }
            GetComponent<Image>().color = locked ? m_locked_color : m_unlocked_color;
        }

    }

    public ApiArrowQuestStatusReceive.JSONData QuestStatus
    {
        get
        {
            return m_quest_status;
        }
        set
        {
            m_quest_status = value;

            // This is true when the row is a stage (m_stage >= 0) that isPlayable rejects, which
            // shows the overlay and the locked tint. Text rows keep the stage at -1 and stay
            // unlocked. Area and Stage must already be set, and the value must carry areas.
            var playable = 0 <= m_stage && isPlayable() == false;
            m_lock_image.alpha = playable ? 1 : 0;
            GetComponent<Image>().color = playable ? m_locked_color : m_unlocked_color;
        }
    }

    #endregion [Public methods]

    #region [Callback methods]

    public void OnPointerClick(PointerEventData data)
    {
        // The front UI layer's RectTransform becomes the parent of any gacha window opened below.
        var ui2DObj = global::Dalmeria.Arrow.Utility.Residence.ResidentUI2D.GetFrontGameObject();
        var rect = ui2DObj.GetComponent<RectTransform>();

        // The unlock entry for the tapped content is passed to the localized lock message together
        // with its key.
        var unlocks = GameConstParameter.GetInstance().UserUnlock.Unlocks;

        switch (Type)
        {
            case RowType.Quest:
		 	   // The coroutine contains no yield before it finishes, so it runs to completion
		 	   // inside this call.
		 	   StartCoroutine(receiveAreaData(m_mode));
                break;

            case RowType.Arena:
                if (MenuHomeSceneBooter.CanBootScene("Arena") == true)
                {
                    CommonSE.PlayOK();
                    ShopMain.Instantiate(new ShopMain.Arg(string.Empty, "Arena"));
                }
                else
                {
                    CommonSE.PlayError();
                    var text = LocalizeTable.GetText("HOME_LOCK_CONTENTS_ARENA", unlocks[GameConstParameter.UserUnlockType.UserUnlockIndex.ARENA]);
                    Toast.Instantiate(new Toast.Arg(text));
                }
                break;

            case RowType.GrandArena:
                if (MenuHomeSceneBooter.CanBootScene("GroundArena") == true)
                {
                    CommonSE.PlaySelect();
                    ShopMain.Instantiate(new ShopMain.Arg(string.Empty, "GroundArena"));
                }
                else
                {
                    CommonSE.PlayError();
                    var text = LocalizeTable.GetText("HOME_LOCK_CONTENTS_GROUND_ARENA", unlocks[GameConstParameter.UserUnlockType.UserUnlockIndex.GROUND_ARENA]);
                    Toast.Instantiate(new Toast.Arg(text));
                }
                break;

            case RowType.Guild:
                if (MenuHomeSceneBooter.CanBootScene("Guild") == true)
                {
                    CommonSE.PlaySelect();
                    ShopMain.Instantiate(new ShopMain.Arg(string.Empty, "Guild"));
                }
                else
                {
                    CommonSE.PlayError();
                    var text = LocalizeTable.GetText("HOME_LOCK_CONTENTS_GUILD", unlocks[GameConstParameter.UserUnlockType.UserUnlockIndex.GUILD]);
                    Toast.Instantiate(new Toast.Arg(text));
                }
                break;

            case RowType.CosmoChallenge:
                if (MenuHomeSceneBooter.CanBootScene("Crusade") == true)
                {
                    CommonSE.PlaySelect();
                    ShopMain.Instantiate(new ShopMain.Arg(string.Empty, "Crusade"));
                }
                else
                {
                    CommonSE.PlayError();
                    var text = LocalizeTable.GetText("HOME_LOCK_CONTENTS_CRUSADE", unlocks[GameConstParameter.UserUnlockType.UserUnlockIndex.CRUSADE]);
                    Toast.Instantiate(new Toast.Arg(text));
                }
                break;

            case RowType.LogIn:
                CommonSE.PlaySelect();
                // The window opens whatever tint the Type setter chose; passing false keeps its
                // local layout under the front layer.
                var menu_login_bonus = MenuLoginBonusWindow.Instantiate(false, null);
                menu_login_bonus.transform.SetParent(ResidentUI2D.GetFrontGameObject().transform, false);
                break;

            case RowType.CoinGacha:
                CommonSE.PlaySelect();
                MenuGacha.Instantiate(new MenuGacha.Arg().SetKind(MenuGacha.chestKind.Coin).SetParent(rect));
                break;
            case RowType.GemGacha:
                CommonSE.PlaySelect();
                MenuGacha.Instantiate(new MenuGacha.Arg().SetKind(MenuGacha.chestKind.Gem).SetParent(rect));
                break;
            case RowType.VipGacha:
                CommonSE.PlaySelect();
                MenuGacha.Instantiate(new MenuGacha.Arg().SetKind(MenuGacha.chestKind.Vip).SetParent(rect));
                break;
            case RowType.EventGacha:
                // When the event scene can't boot, the toast reports that the event has ended
                // rather than that it is locked.
                if (MenuHomeSceneBooter.CanBootScene("GachaEvent") == true)
                {
                    CommonSE.PlaySelect();
                    MenuGacha.Instantiate(new MenuGacha.Arg().SetKind(MenuGacha.chestKind.Event).SetParent(rect));
                }
                else
                {
                    CommonSE.PlayError();
                    var text = LocalizeTable.GetText("GACHA_EVENT_END_TOAST");
                    Toast.Instantiate(new Toast.Arg(text));
                }
                break;
        }
    }

    IEnumerator receiveAreaData(PlayModeList pml = PlayModeList.NORMAL)
    {
        var res = QuestStatus;
        var area_num = res.areas.Count;

        var master = GameParameter.GetInstance().QuestInfo;
        var nowMode = (int) PlayMode + 1;
        // QuestId is written into the shared quest info before the playability check, so a
        // rejected tap still leaves it pointing at this stage; NORMAL, area 2, stage 5 gives
        // 100205.
        master.QuestId = nowMode * 100000 + Area * 100 + Stage;

        if(isPlayable() == false)
        {
            Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("INVENTORY_CREATE_STAGE_LOCKED")));
            CommonSE.PlayError();
            yield break;
        }

        CommonSE.PlaySceneChange();

        // Unit data and this status are stored on the shared quest info before the quest screen is
        // created; the status goes to the normal or elite slot depending on the mode.
        master.EmployUnits = GameParameter.GetInstance().EmployUnits;
        GameParameter.GetInstance().QuestInfo.UnitsId = res.unitIds;

        if (PlayMode == PlayModeList.NORMAL)
        {
            GameParameter.GetInstance().QuestInfo.QuestNormalAreaData = res;
        }
        else if (PlayMode == PlayModeList.ELITE)
        {
            GameParameter.GetInstance().QuestInfo.QuestEliteAreaData = res;
        }

        // The quest screen is attached under the main UI's Middle child, and SetAsLastSibling
        // draws it above the other siblings there.
        var mqim = MenuQuestInfoManager.InstantiateQuest();
        var ui_2d_main = ResidentUI2D.GetMainGameObject();
        var middle = ui_2d_main.GetComponent<Transform>().FindChild("Middle").GetComponent<RectTransform>();
        mqim.GetComponent<Transform>().SetParent(middle, false);
        mqim.transform.SetAsLastSibling();

        // Reached only on the success path, after the screen exists.
        OnSelected.Invoke();
    }
	#endregion [Callback methods]

    #region [Modules]

    /// <summary>
    /// Treats Area as 1-based and Stage as a count: it returns false when the status has fewer
    /// areas than Area, or the area has fewer stages than Stage. Example: with 2 areas and 5 stages
    /// in area 2, Area 2 with Stage 5 is playable and Stage 6 is not. Area must be at least 1
    /// because Area - 1 is used as an index.
    /// </summary>
    private bool isPlayable()
    {
        var nowMode = (int)PlayMode + 1;
        if (QuestStatus.areas.Count < Area)
        {
            return false;
        }
        if (QuestStatus.areas[Area - 1].stages.Count < Stage)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// エリアとステージからアイコンIDを算出
    /// </summary>
    /// <returns>The icon ID.</returns>
    private int getIconId()
    {
        // Example: area 2, stage 5 gives 30100000 + 205 = 30100205.
        var res = 30100000 + (100 * m_area + 1 * m_stage);
        return res;

    }

    #endregion [Modules]

    #region [Default methods]
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// Maps each RowType to its localized label. Quest, and any value outside the enum, yield an
    /// empty string, which leaves the row in stage layout.
    /// </summary>
    private string getRowTypeText(RowType type)
    {
        switch (type)
        {
            case RowType.Quest: return string.Empty;
            case RowType.Arena: return LocalizeTable.GetText("INVENTORY_DETAIL_DROP_ARENA");
            case RowType.GrandArena: return LocalizeTable.GetText("INVENTORY_DETAIL_DROP_GRAND_ARENA");
            case RowType.Guild: return LocalizeTable.GetText("INVENTORY_DETAIL_DROP_GUILD_SHOP");
            case RowType.CosmoChallenge: return LocalizeTable.GetText("INVENTORY_DETAIL_DROP_CHALLENGE");
            case RowType.LogIn: return LocalizeTable.GetText("INVENTORY_DETAIL_DROP_LOGIN");
            case RowType.CoinGacha: return LocalizeTable.GetText("INVENTORY_DETAIL_DROP_COIN_GASHA");
            case RowType.GemGacha: return LocalizeTable.GetText("INVENTORY_DETAIL_DROP_STONE_GASHA");
            case RowType.VipGacha: return LocalizeTable.GetText("INVENTORY_DETAIL_DROP_VIP_GASHA");
            case RowType.EventGacha: return LocalizeTable.GetText("INVENTORY_DETAIL_DROP_EVENT_GASHA");
        }
        return string.Empty;
    }

    #endregion [Default methods]
}
