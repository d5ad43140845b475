/*
 * Options window that mirrors saved settings into radio buttons and writes changes back. Start
 * first subscribes the change handlers, then sets each button from SaveData. The audio handlers
 * update SaveData and AudioManager together, and OnCloseEnd persists everything with
 * SaveData.Save. Other buttons open sub-windows for the block list, server switch, notifications
 * and credits. The language button opens a separate edit window instead of applying the choice
 * directly.
 */
using Dalmeria.Arrow.Menu.EventInfo;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.UI;

[RequireComponent(typeof(BaseWindow))]
public class MenuUserInfoOptionWindow : MonoBehaviour
{
    public enum StartPos {
        Default,
        SNS,
        Help,
        Agreement,
    }

    const string PREFAB_PATH = "Menu/UserInfo/Prefabs/MenuUserInfoOptionWindow";

    /// <summary>
    /// Stores start_pos on the new window and hides the server switch button on every
    /// instantiation, before Start runs on a later frame.
    /// </summary>
    public static MenuUserInfoOptionWindow Instantiate(StartPos start_pos = StartPos.Default) {
        var prefab = Resources.Load(PREFAB_PATH);
        var result = (GameObject.Instantiate(prefab) as GameObject).GetComponent<MenuUserInfoOptionWindow>();
        result.m_start_pos_type = start_pos;
        var parent_obj = Dalmeria.Arrow.Utility.Residence.ResidentUI2D.GetFrontGameObject();
        if(parent_obj) {
            result.transform.SetParent(parent_obj.transform, false);
        }

        if (result != null && result.m_server_switch_button != null) {
            result.m_server_switch_button.gameObject.SetActive(false);
        }

        return result;
    }

    [SerializeField]
    RadioButton m_language_radio_button;

    [SerializeField]
    RadioButton m_bgm_radio_button;    

    [SerializeField]
    RadioButton m_se_radio_button;    

    [SerializeField]
    RadioButton m_voice_radio_button;      

    [SerializeField]
    RadioButton m_scenario_radio_button;

    [SerializeField]
    Text m_time_zone;

    [SerializeField]
    Button m_server_switch_button;

    StartPos m_start_pos_type;

    public void OnClose() {
        CommonSE.PlayCancel();
        GetComponent<BaseWindow>().OnClose();
    }

    public void OnOpenEnd () {

    }

    /// <summary>
    /// Settings changed by the handlers are written to storage here, when the window finishes
    /// closing.
    /// </summary>
    public void OnCloseEnd() {
        SaveData.Save();
    }
    
    public void OnBlackListButton() {
        CommonSE.PlaySelect();
        MenuUserInfoOptionBlackListWindow.Instantiate();
    }
       
    public void OnServerSwitchButton() {
        CommonSE.PlaySelect();
        MenuUserInfoOptionServerWindow.Instantiate(MenuUserInfoOptionServerWindow.Type.OnOption);
    }

    public void OnNotificationButton() {
        CommonSE.PlaySelect();
        MenuUserInfoOptionNotificationWindow.Instantiate();
    }

    public void OnCopyRightButton() {
        CommonSE.PlaySelect();
        EventInfoManager.Instantiate(new EventInfoManager.Arg(EventInfoManager.WebType.CREDIT));
    }

    void Start() {
        if (m_language_radio_button != null) {
            m_language_radio_button.OnSelectedChanged.AddListener(onLanguageChanged);
        }

        if (m_bgm_radio_button != null) {
            m_bgm_radio_button.OnSelectedChanged.AddListener(onBgmChanged);
        }

        if (m_se_radio_button != null) {
            m_se_radio_button.OnSelectedChanged.AddListener(onSeChanged);
        }

        if (m_voice_radio_button != null) {
            m_voice_radio_button.OnSelectedChanged.AddListener(onVoiceChanged);
        }

        if (m_scenario_radio_button != null) {
            m_scenario_radio_button.OnSelectedChanged.AddListener(onScenarioChanged);
        }

        var save_data = SaveData.GetInstance();
        if (m_language_radio_button != null) {
            m_language_radio_button.Selected = getLangIndex(save_data.Language);
        }

        if (m_bgm_radio_button != null) {
            // Any volume below float.Epsilon reads as off (index 0), and everything else as on.
            // For example, a saved 0.5 shows as on, and toggling it off and back on stores 1.
            m_bgm_radio_button.Selected = save_data.AudioVolumeBgm < float.Epsilon ? 0 : 1;
        }

        if (m_se_radio_button != null) {
            m_se_radio_button.Selected = save_data.AudioVolumeSe < float.Epsilon ? 0 : 1;
        }

        if (m_voice_radio_button != null) {
            m_voice_radio_button.Selected = save_data.AudioVolumeVoice < float.Epsilon ? 0 : 1;
        }

        if (m_scenario_radio_button != null) {
            m_scenario_radio_button.Selected = save_data.EveryTimeScenarioPlay ? 1 : 0;
        }

        // The offset shows as whole hours with an explicit sign. For example, +9 gives "UTC+9", -5
        // gives "UTC-5", and +5:30 gives "UTC+5".
        if(m_time_zone.text != null) {
            m_time_zone.text = "UTC" + getTimeZone().ToString("+##;-##");
        }
    }

    void Update() {

    }

    /// <summary>
    /// Inverse of the index mapping in onLanguageChanged: JP 0, TW 1, KR 2. Any other language
    /// shows as index 0.
    /// </summary>
    int getLangIndex(LocalizeInfo.Language lang) {
        switch(lang) {
            case LocalizeInfo.Language.JP:
                return 0;
            case LocalizeInfo.Language.TW:
                return 1;
            case LocalizeInfo.Language.KR:
                return 2;
            default:
                return 0;
        }
    }

    void onLanguageChanged(int selected) {
        var lang = LocalizeInfo.Language.JP;
        // Indices outside 0 to 2 keep the JP default.
        switch(selected) {
            case 0:
                lang = LocalizeInfo.Language.JP;
                break;
            case 1:
                lang = LocalizeInfo.Language.TW;
                break;
            case 2:
                lang = LocalizeInfo.Language.KR;
                break;
        }

        // Captured before the edit window opens, so the radio button can be set back to the saved
        // language when that window closes.
        var prev = SaveData.GetInstance().Language;

        var window = MenuUserInfoLanguageEdit.Instantiate(lang);
        window.OnClosed.AddListener(() => {
            if (m_language_radio_button != null) {
                m_language_radio_button.Selected = getLangIndex(prev);
            }
        });        
    }

    void onBgmChanged(int selected) {
        // Two-state volume: index 0 mutes and any other index sets full volume. The saved value
        // and the audio category are updated in the same call.
        var volume = selected == 0 ? 0f : 1f;
        SaveData.GetInstance().AudioVolumeBgm = volume;
        AudioManager.SetVolume(AudioManager.CategoryType.BGM, volume);
    }

    void onSeChanged(int selected) {
        var volume = selected == 0 ? 0f : 1f;
        SaveData.GetInstance().AudioVolumeSe = volume;
        AudioManager.SetVolume(AudioManager.CategoryType.SE, volume);
    }

    void onVoiceChanged(int selected) {
        var volume = selected == 0 ? 0f : 1f;
        SaveData.GetInstance().AudioVolumeVoice = selected == 0 ? 0f : 1f;
        AudioManager.SetVolume(AudioManager.CategoryType.VOICE, volume);
    }

    void onScenarioChanged(int selected) {
        // Index 0 turns off replaying scenarios every time, and any other index turns it on.
        SaveData.GetInstance().EveryTimeScenarioPlay = (selected == 0) ? false : true;
    }

    /// <summary>
    /// Uses the same whole-hour offset as the time zone window, so the minutes of the offset are
    /// dropped.
    /// </summary>
    int getTimeZone() {
        return System.TimeZoneInfo.Local.GetUtcOffset(System.DateTime.Now).Hours;
    }
}
